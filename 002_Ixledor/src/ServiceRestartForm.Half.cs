using System.Net.NetworkInformation;

/// <summary>The bodies of ServiceRestartForm's small worker classes.</summary>
internal sealed partial class ServiceRestartForm
{
    private sealed partial class ErrorReport
    {
        /// <summary>Shows the error's text in the window (the UI thread runs it).</summary>
        public void Show()
        {
            Owner.messageLabel.Text = Error.errorText;
        }
    }

    private sealed partial class MessageReport
    {
        public void Show()
        {
            Owner.messageLabel.Text = Message;
        }
    }

    private sealed partial class HangProbe
    {
        /// <summary>Networking answers when the adapters can be listed; until then it counts as hung.</summary>
        public void Probe()
        {
            NetworkInterface.GetAllNetworkInterfaces();
            IsHung = false;
        }
    }
}
