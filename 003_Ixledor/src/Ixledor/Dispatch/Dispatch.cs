using System;

namespace Ixledor.Dispatch
{
    /// <summary>Dispatch's constants.</summary>
    public static class Dispatch
    {
        /// <summary>The device id that MainPlugin's device icon is given under (a fixed value of this build).</summary>
        public static readonly Guid DEVICE_IMAGE_GUID = new Guid("944bc847-8340-49df-94ca-1e2d1017cdee");
    }
}
