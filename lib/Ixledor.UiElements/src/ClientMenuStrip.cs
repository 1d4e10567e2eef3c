using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// The strip at the top of the security box: whether the ad blocker is on and how many
    /// trackers it blocked, this session and in all. Both updates may come from a worker thread;
    /// they are then moved to the UI thread.
    /// </summary>
    public class ClientMenuStrip : FlowLayoutPanel
    {
        private readonly Label adBlockerLabel = new Label();
        private readonly Label trackerLabel = new Label();

        public ClientMenuStrip()
        {
            this.AutoSize = true;
            this.FlowDirection = FlowDirection.TopDown;
            adBlockerLabel.AutoSize = true;
            trackerLabel.AutoSize = true;
            updateAdBlocker(false);
            updatetrackerCount(0, 0);
            this.Controls.Add(adBlockerLabel);
            this.Controls.Add(trackerLabel);
            // Made now, on the UI thread, so that updates from a worker thread are seen as such
            // even before the strip is first shown.
            this.CreateHandle();
        }

        public void updateAdBlocker(bool enabled)
        {
            SetText(adBlockerLabel, "Ad blocker: " + (enabled ? "on" : "off"));
        }

        public void updatetrackerCount(ulong blocked, ulong blockedAllTime)
        {
            SetText(trackerLabel, "Trackers blocked: " + blocked + " (all time: " + blockedAllTime + ")");
        }

        private void SetText(Label label, string text)
        {
            if (this.InvokeRequired)
            {
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    this.BeginInvoke(new MethodInvoker(delegate () { label.Text = text; }));
                }
                return;
            }
            label.Text = text;
        }
    }
}
