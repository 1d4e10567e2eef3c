/*
 * Holds an owner, a label and an enabled flag behind plain get and set methods, and reports the
 * fixed feature code 1 to its ProductFeature base.
 */
using System.Runtime.CompilerServices;

namespace Ixledor
{
    internal sealed class SettingsEntry : ProductFeature
    {
        private fk owner;
        private string label;
        private bool enabled;

        public SettingsEntry()
        {
        }

        public fk GetOwner()
        {
            return this.owner;
        }

        public void SetOwner(fk value)
        {
            this.owner = value;
        }

        public string GetLabel()
        {
            return this.label;
        }

        public void SetLabel(string value)
        {
            this.label = value;
        }

        public bool IsEnabled()
        {
            return this.enabled;
        }

        public void SetEnabled(bool value)
        {
            this.enabled = value;
        }

        [SpecialName]
        public override byte GetFeatureCode()
        {
            // The code is a constant, so it does not change with the owner, label or enabled
            // state.
            return 1;
        }
    }
}
