using System.Runtime.Serialization;

namespace Ixledor
{
	/// <summary>An error the service or a client reports: its number and its text.</summary>
	[DataContract]
	public class Errors
	{
		[DataMember]
		public uint errorCode;

		[DataMember]
		public string errorText;
	}

	/// <summary>The product's error numbers, as the callers cast them from their codes.</summary>
	public enum ErrorNumbers : uint
	{
	}
}
