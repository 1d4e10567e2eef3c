using System;
using System.Threading;
using Ixledor.LibTongue.Properties;
using Ixledor.UiElements;
using InterfaceData = Ixledor.ServiceComms.IxledorNOWServiceClient.InterfaceData;
using InterfaceType = Ixledor.NAT.Interfaces.InterfaceType;

/// <summary>The members of SettingsPanel that its other files call.</summary>
internal sealed partial class SettingsPanel
{
    private delegate void RefreshDelegate();

    private delegate void RefreshStatusDelegate();

    private delegate void RefreshDelegate2();

    /// <summary>
    /// The service button follows the window's state: it starts, stops or updates the hotspot,
    /// starts the service while it is down, and waits (disabled) while a change is under way.
    /// </summary>
    internal void ApplyServiceState(MainForm.ServiceState state)
    {
        switch (state)
        {
            case MainForm.ServiceState.Disabled:
                serviceButton.Text = Resources.SettingsPanel_serviceButton_Start;
                break;
            case MainForm.ServiceState.Enabled:
                serviceButton.Text = Resources.SettingsPanel_serviceButton_Stop;
                break;
            case MainForm.ServiceState.Update:
            case MainForm.ServiceState.Paused:
                serviceButton.Text = Resources.SettingsPanel_serviceButton_Update;
                break;
            case MainForm.ServiceState.ServiceDown:
                serviceButton.Text = Resources.SettingsPanel_serviceButton_StartService;
                break;
            case MainForm.ServiceState.Starting:
                serviceButton.Text = Resources.NewUI_Status_Starting;
                break;
            case MainForm.ServiceState.Stopping:
                serviceButton.Text = Resources.NewUI_Status_Stopping;
                break;
            case MainForm.ServiceState.Restarting:
                serviceButton.Text = Resources.NewUI_Status_Restarting;
                break;
            default:
                serviceButton.Text = Resources.SettingsPanel_SettingsPanel_Initializing;
                break;
        }
        serviceButton.Enabled = state == MainForm.ServiceState.Disabled || state == MainForm.ServiceState.Enabled
            || state == MainForm.ServiceState.Update || state == MainForm.ServiceState.Paused || state == MainForm.ServiceState.ServiceDown;
    }

    /// <summary>The password and name boxes carry the problem their error line shows, if any.</summary>
    private void ApplyPassTooltips()
    {
        toolTip.SetToolTip(passwordTextBox, passwordLabel.Visible ? toolTip.GetToolTip(passwordLabel) : string.Empty);
    }

    private void ApplySsidTooltips()
    {
        toolTip.SetToolTip(ssidTextBox, shareLabel.Visible ? toolTip.GetToolTip(shareLabel) : string.Empty);
    }

    /// <summary>
    /// The adapter's image in statusImageList (see the constructor): 0 Wi-Fi, 1 Ethernet, 2 dial-up
    /// and mobile broadband, 6 other, 11 a sharing (hosted) Wi-Fi adapter.
    /// </summary>
    private int GetInterfacePriority(InterfaceData adapter)
    {
        switch (adapter.Type)
        {
            case InterfaceType.WiFi:
            case InterfaceType.WifiClient:
                return 0;
            case InterfaceType.Wan:
                return 1;
            case InterfaceType.USB:
            case InterfaceType.Cellular:
            case InterfaceType.Wwan:
            case InterfaceType.GsmUsb:
            case InterfaceType.CdmaUsb:
            case InterfaceType.HilinkUsb:
                return 2;
            case InterfaceType.WifiSharing:
            case InterfaceType.VirtualWifi:
            case InterfaceType.HOTSPOT:
                return 11;
            default:
                return 6;
        }
    }

    private void ReloadInterfaces()
    {
        RefreshSettings();
    }

    /// <summary>Lists the adapters the wired router can share over and selects the one with the given GUID.</summary>
    private void RefreshInterfaceList(string selectedGuid, InterfaceData[] interfaces)
    {
        shareOverComboBox.SuspendLayout();
        shareOverComboBox.Items.Clear();
        foreach (InterfaceData adapter in interfaces ?? new InterfaceData[0])
        {
            if (adapter == null || adapter.Type == InterfaceType.NdisLwf || adapter.Type == InterfaceType.NatMultiply)
            {
                continue;
            }
            ImagedComboBoxItem item = new ImagedComboBoxItem(adapter.Name);
            item.Icon = statusImageList.Images[GetInterfacePriority(adapter)];
            item.Tag = adapter;
            shareOverComboBox.Items.Add(item);
            if (Ixledor.Library.Comparators.CompareGuidStrings(adapter.Guid, selectedGuid))
            {
                shareOverComboBox.SelectedItem = item;
            }
        }
        shareOverComboBox.ResumeLayout();
    }

    /// <summary>
    /// Resumes a start once an installer has finished (StartInBackground): the adapters are read
    /// again from the service, then the start runs as a click would.
    /// </summary>
    private void WaitForInterfaceAvailability()
    {
        MainForm.GetInstance().RefreshFromService();
        if (IsHandleCreated && !IsDisposed)
        {
            BeginInvoke(new EventHandler(StartButtonClick), this, EventArgs.Empty);
        }
    }
}
