using System.Collections.Specialized;
using System.Windows.Forms;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

/// <summary>The members of MainForm that its other files call.</summary>
internal sealed partial class MainForm
{
    /// <summary>The GetSystemMetrics indexes this form reads.</summary>
    private enum SystemMetric
    {
        SM_CYHSCROLL = 3,
    }

    /// <summary>Polls the service's clients for the clients tab; started with the window.</summary>
    private ClientListUpdater clientListUpdater;

    /// <summary>
    /// Shows the news row only when the theme has banners and they are allowed: the option to hide
    /// them counts only while feature 12 is on, as in showLoadingBanner.
    /// </summary>
    private void ArrangeLayout()
    {
        newsTable.Visible = ThemeProvider.GetTheme().ShowBanners && (UIOptionsStore.GetOptions().showAdspace || !CheckProductFeature(12));
    }

    internal void SetAdspaceAllowed()
    {
        ArrangeLayout();
    }

    /// <summary>After a poll fetched the whole state: the settings tab follows it unless it holds edits.</summary>
    private void OnStateRefreshed()
    {
        IxledorUpdate(false);
    }

    /// <summary>Re-derives the window's state from the service's status.</summary>
    internal void OnSharingStatusChanged(SharingStatus status)
    {
        SetIxledorStatus(status);
    }

    private void OnFilterDriverMissing()
    {
        log.Warn("The packet filter driver is missing");
        ShowPrompt("filterdriver", null);
    }

    /// <summary>
    /// The prompts, warnings and call-outs that the product's server words: each goes out as a
    /// notice with its name and data (sendEndedMessage), which reports whether it was sent.
    /// </summary>
    internal bool ShowPrompt(string name, NameValueCollection data)
    {
        return sendEndedMessage(name, data);
    }

    internal bool ShowUserWarning(string name, NameValueCollection data)
    {
        return sendEndedMessage(name, data);
    }

    internal bool ShowCallOutWithLink(string name, NameValueCollection data)
    {
        return sendEndedMessage(name, data);
    }

    /// <summary>Shows the message in a dialog; true once it was acknowledged.</summary>
    internal bool ShowMessage(string message, NameValueCollection data)
    {
        return MessageBox.Show(this, message, ThemeProvider.GetTheme().NameShort, MessageBoxButtons.OK, MessageBoxIcon.Information) == DialogResult.OK;
    }
}
