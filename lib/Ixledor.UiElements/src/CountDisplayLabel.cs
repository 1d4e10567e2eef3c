using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// A header label that shows the text it is given followed by a count, for example
    /// "Connected (2)". Setting Text or Count redraws both.
    /// </summary>
    public class CountDisplayLabel : Label
    {
        private string label = string.Empty;
        private int count;

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                label = value ?? string.Empty;
                base.Text = label + " (" + count + ")";
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
                base.Text = label + " (" + count + ")";
            }
        }
    }
}
