namespace Ixledor.LibTongue.Properties
{
	/// <summary>
	/// The texts the programs show, one property a key (English only). A key that a caller passes to
	/// string.Format holds the placeholders of the arguments it is given; {n:one;many} is read by
	/// PluralFormatProvider. The Interface/InternetShareType keys name images embedded in 002's assembly
	/// (002_Ixledor/Resources/*.png), and the two SettingsStart keys are compared with the internet list's
	/// tags, which are hidden strings: they hold those strings' tokens.
	/// </summary>
	public static class Resources
	{
		public static string Cancel { get { return "Cancel"; } }
		public static string ClientRow_AccessInternet { get { return "Internet Access"; } }
		public static string ClientRow_AccessLocal { get { return "Local Network Access"; } }
		public static string ClientRow_contextPeers_Opening_Disable_Internet_Access { get { return "Disable Internet Access"; } }
		public static string ClientRow_contextPeers_Opening_Disable_Local_Access { get { return "Disable Local Network Access"; } }
		public static string ClientRow_contextPeers_Opening_Enable_Internet_Access { get { return "Enable Internet Access"; } }
		public static string ClientRow_contextPeers_Opening_Enable_Local_Access { get { return "Enable Local Network Access"; } }
		public static string ClientRow_contextPeers_Opening_Set_Static_IP_Address { get { return "Set Static IP Address "; } }
		public static string ClientRow_contextPeersAccessInternet_Click_Could_not_toggle_access_internet { get { return "Could not change the client's Internet access."; } }
		public static string ClientRow_contextPeersRemove_Click_1_Could_not_remove_peer { get { return "Could not remove the client."; } }
		public static string ClientRow_CopyIPAddress { get { return "Copy IP Address"; } }
		public static string ClientRow_GamingMode { get { return "Gaming Mode"; } }
		public static string ClientRow_GamingMode_Auto { get { return "Automatic"; } }
		public static string ClientRow_GamingMode_Never { get { return "Never"; } }
		public static string ClientRow_getPeerInfoArray__Connecting____ { get { return "(Connecting...)"; } }
		public static string ClientRow_Hint_ConnectedTime { get { return "{0}:{1:00}:{2:00}"; } }
		public static string ClientRow_Hint_DownlaodUsage { get { return "Downloaded: {0:0.0} {1}B"; } }
		public static string ClientRow_Hint_DownloadSpeed { get { return "Download speed: {0:0.0} {1}bps"; } }
		public static string ClientRow_Hint_FirstConnect { get { return "First connected: {0}"; } }
		public static string ClientRow_Hint_IpLabel { get { return "IP address: {0}"; } }
		public static string ClientRow_Hint_LastSeen { get { return "Last seen: {0}"; } }
		public static string ClientRow_Hint_LastUsedIp { get { return "Last used IP address: {0}"; } }
		public static string ClientRow_Hint_Mac { get { return "MAC address: {0}"; } }
		public static string ClientRow_Hint_Name { get { return "Name: {0}"; } }
		public static string ClientRow_Hint_StaticIP { get { return "Static IP address: {0}{1}"; } }
		public static string ClientRow_Hint_TimeConnected { get { return "Time connected: {0}"; } }
		public static string ClientRow_Hint_UploadSpeed { get { return "Upload speed: {0:0.0} {1}bps"; } }
		public static string ClientRow_Hint_UploadUsage { get { return "Uploaded: {0:0.0} {1}B"; } }
		public static string ClientRow_Hint_Vendor { get { return "Vendor: {0}"; } }
		public static string ClientRow_initializeUsageList_Upload { get { return "Upload"; } }
		public static string ClientRow_Remove { get { return "Remove"; } }
		public static string ClientRow_Rename { get { return "Rename"; } }
		public static string ClientRow_SetStaticIP { get { return "Set Static IP Address"; } }
		public static string ClientRow_setupIcon_Double_Click_to_disable_Internet_access_for_ { get { return "Double-click to disable Internet access for {0}"; } }
		public static string ClientRow_setupIcon_Double_Click_to_enable_Internet_access_for_ { get { return "Double-click to enable Internet access for {0}"; } }
		public static string ClientRow_setupIcon_Double_Click_to_enable_local_network_access_for_ { get { return "Double-click to enable local network access for {0}"; } }
		public static string ClientRow_setupIcon_DoubleClick_to_disable_local_network_access_for_ { get { return "Double-click to disable local network access for {0}"; } }
		public static string ClientRow_setupIcon_this_client { get { return "this client"; } }
		public static string ClientRow_updateUsageData_No_Usage { get { return "No usage"; } }
		public static string ClientRow_updateUsageData_Speed___0_0_0____1_bps { get { return "Speed: {0:0.0} {1}bps"; } }
		public static string ClientRow_updateUsageData_Usage___0_0_0____1_B { get { return "Usage: {0:0.0} {1}B"; } }
		public static string ClientStaticIPChooserDialog_Dynamic { get { return "Dynamic (automatic)"; } }
		public static string ClientStaticIPChooserDialog_ManualDirections { get { return "To set the address on the device by hand, use {0} as its gateway and DNS server. The device's MAC address is {1}."; } }
		public static string ClientStaticIPChooserDialog_okBttn_Click_Client_Static_IP_Error { get { return "Client Static IP Error"; } }
		public static string ClientStaticIPChooserDialog_SetStatic { get { return "Set Static IP Address"; } }
		public static string ClientStaticIPChooserDialog_StaticDirections { get { return "Choose whether this client gets its IP address automatically or always the same static address."; } }
		public static string Close { get { return "Close"; } }
		public static string Connect_Wi_Fi { get { return "Connect Wi-Fi"; } }
		public static string Download { get { return "Download"; } }
		public static string Error { get { return "Error"; } }
		public static string ErrorNumbers_CLI_GENERIC { get { return "Generic command-line error"; } }
		public static string ErrorNumbers_UI_CLIENT_IP_GENERIC { get { return "Could not set the client's IP address."; } }
		public static string ErrorNumbers_UI_CONFIG_BRIDGE { get { return "Could not check the network access setting."; } }
		public static string ErrorNumbers_UI_CONFIG_INET { get { return "Could not check the Internet to share."; } }
		public static string ErrorNumbers_UI_CONFIG_MODE { get { return "Could not check the sharing mode."; } }
		public static string ErrorNumbers_UI_CONFIG_PASS { get { return "Could not check the password."; } }
		public static string ErrorNumbers_UI_CONFIG_REPEATER { get { return "Could not check the Wi-Fi network to repeat."; } }
		public static string ErrorNumbers_UI_CONFIG_SHAREOVER { get { return "Could not check the adapter to share over."; } }
		public static string ErrorNumbers_UI_CONFIG_SSID { get { return "Could not check the hotspot name."; } }
		public static string ErrorNumbers_UI_PEER_BLOCK { get { return "Could not block the client."; } }
		public static string ErrorNumbers_UI_SERVICE_COMMUNICATION { get { return "Could not communicate with the service."; } }
		public static string ErrorNumbers_UI_STORE_LAUNCH { get { return "Could not launch the store."; } }
		public static string Failed { get { return "{0} failed to restart."; } }
		public static string HotspotClientGroup_Bubble_ConnectTime { get { return "Connected at {0}"; } }
		public static string HotspotClientGroup_Bubble_Unknown { get { return "Unknown device"; } }
		public static string HotspotClientGroup_BubbleConnected { get { return "{0} connected"; } }
		public static string HotspotStartupOptions_FunctionalityStartup { get { return "Start the hotspot when the computer starts"; } }
		public static string HotspotStartupOptions_UIStartup { get { return "Show the program in the tray when you log in"; } }
		public static string HotspotTutorial_GoBack { get { return "Go Back"; } }
		public static string HotspotTutorial_PrepareStep_ { get { return "Welcome! This short tutorial shows you how to set up your Hotspot."; } }
		public static string HotspotTutorial_PrepareStep_Click_the__Start_Hotspot__button__This_will_start_your_Hotspot_and_make_it_available_to_other_devices_as_a_wireless_network_ { get { return "Click the \"Start Hotspot\" button. This will start your Hotspot and make it available to other devices as a wireless network."; } }
		public static string HotspotTutorial_PrepareStep_Finish { get { return "Finish"; } }
		public static string HotspotTutorial_PrepareStep_First__make_sure_your_Internet_connection_sharing_mode_is_set_to_create_a__Wi_Fi_Hotspot__ { get { return "First, make sure your Internet connection sharing mode is set to create a \"Wi-Fi Hotspot\"."; } }
		public static string HotspotTutorial_PrepareStep_If_you_need_additional_help__visit__Support__in_the_Help_menu_ { get { return "If you need additional help, visit \"Support\" in the Help menu."; } }
		public static string HotspotTutorial_PrepareStep_Interacting_with_your_client_devices_is_easy__Click_on_a_connected_client_to_see_useful_information_like_how_much_data_that_device_has_used_ { get { return "Interacting with your client devices is easy. Click on a connected client to see useful information like how much data that device has used."; } }
		public static string HotspotTutorial_PrepareStep_Next { get { return "Next"; } }
		public static string HotspotTutorial_PrepareStep_Next__choose_the_Internet_connection_that_you_want_to_share_with_other_devices___You_can_even_share_the_Wi_Fi_network_that_you_re_currently_connected_to__Choose__Help_me_pick__if_you_re_not_sure_what_to_use_ { get { return "Next, choose the Internet connection that you want to share with other devices. You can even share the Wi-Fi network that you're currently connected to. Choose \"Help me pick\" if you're not sure what to use."; } }
		public static string HotspotTutorial_PrepareStep_Next__choose_the_password_that_other_devices_use_to_connect_to_your_Hotspot__This_is_what_you_give_people_to_let_them_connect_to_this_hotspot_ { get { return "Next, choose the password that other devices use to connect to your Hotspot. This is what you give people to let them connect to this hotspot."; } }
		public static string HotspotTutorial_PrepareStep_Now__choose_a_name_for_your_Hotspot__Other_devices_will_see_a_wireless_network_with_this_name__sometimes_called_an_SSID__ { get { return "Now, choose a name for your Hotspot. Other devices will see a wireless network with this name (sometimes called an SSID)."; } }
		public static string HotspotTutorial_PrepareStep_Pro_Max_users_can_choose_any_name_for_their_Hotspot__while_Lite_users_must_have_the_name_start_with__Ixledor_ { get { return "Pro and Max users can choose any name for their Hotspot, while Lite users must have the name start with \"Ixledor\"."; } }
		public static string HotspotTutorial_PrepareStep_Start_Tutorial { get { return "Start Tutorial"; } }
		public static string HotspotTutorial_PrepareStep_This_is_the__Clients__tab__It_shows_devices_connected_to_your_hotspot_and_other_computers_running_Ixledor_on_your_network_ { get { return "This is the \"Clients\" tab. It shows devices connected to your hotspot and other computers running Ixledor on your network."; } }
		public static string InterfaceTypeHyperV { get { return "Ixledor.Resources.InterfaceTypeHyperV.png"; } }
		public static string InterfaceTypeIpsec { get { return "Ixledor.Resources.InterfaceTypeIpsec.png"; } }
		public static string InterfaceTypeMulticast { get { return "Ixledor.Resources.InterfaceTypeMulticast.png"; } }
		public static string InterfaceTypeOther { get { return "Ixledor.Resources.InterfaceTypeOther.png"; } }
		public static string InterfaceTypePPP { get { return "Ixledor.Resources.InterfaceTypePPP.png"; } }
		public static string InterfaceTypePPPoE { get { return "Ixledor.Resources.InterfaceTypePPPoE.png"; } }
		public static string InterfaceTypeSLIP { get { return "Ixledor.Resources.InterfaceTypeSLIP.png"; } }
		public static string InterfaceTypeVirtualNIC { get { return "Ixledor.Resources.InterfaceTypeVirtualNIC.png"; } }
		public static string InterfaceTypeWifi { get { return "Ixledor.Resources.InterfaceTypeWifi.png"; } }
		public static string InternetShareTypeDial { get { return "Ixledor.Resources.InternetShareTypeDial.png"; } }
		public static string InternetShareTypeEthernet { get { return "Ixledor.Resources.InternetShareTypeEthernet.png"; } }
		public static string InternetShareTypeWiFi { get { return "Ixledor.Resources.InternetShareTypeWiFi.png"; } }
		public static string Language_SystemDefault { get { return "System default"; } }
		public static string MainMenu_ConstructHelpMenu_About { get { return "About"; } }
		public static string MainMenu_ConstructHelpMenu_Automatic_Update_Check { get { return "Automatic Update Check"; } }
		public static string MainMenu_ConstructHelpMenu_Check_for_Updates { get { return "Check for Updates"; } }
		public static string MainMenu_ConstructHelpMenu_Generate_Log_File__Zip_your_logs_ { get { return "Generate Log File (Zip your logs)"; } }
		public static string MainMenu_ConstructHelpMenu_Help { get { return "Help"; } }
		public static string MainMenu_ConstructHelpMenu_In_App_Tutorial { get { return "In-App Tutorial"; } }
		public static string MainMenu_ConstructHelpMenu_SupportLink { get { return "Support"; } }
		public static string MainMenu_ConstructSettingsMenu_Access_Host_via_Any_IP { get { return "Access Host via Any IP"; } }
		public static string MainMenu_ConstructSettingsMenu_Advanced { get { return "Advanced"; } }
		public static string MainMenu_ConstructSettingsMenu_Allow_Sleep_while_Running { get { return "Allow Sleep while Running"; } }
		public static string MainMenu_ConstructSettingsMenu_Allows_clients_to_use_any_IP_on_the_host_to_access_the_host_ { get { return "Allows clients to use any IP on the host to access the host."; } }
		public static string MainMenu_ConstructSettingsMenu_BannersTooltip { get { return "Show news and offers in the main window"; } }
		public static string MainMenu_ConstructSettingsMenu_Control_how_Ixledor_starts_at_boot__Requires_admin_ { get { return "Control how Ixledor starts at boot (Requires admin)"; } }
		public static string MainMenu_ConstructSettingsMenu_Disable_Adapter_Power_Management { get { return "Disable Adapter Power Management"; } }
		public static string MainMenu_ConstructSettingsMenu_Display { get { return "Display"; } }
		public static string MainMenu_ConstructSettingsMenu_Manually_assign_IP_addresses_for_the_hotspot_and_clients_ { get { return "Manually assign IP addresses for the hotspot and clients."; } }
		public static string MainMenu_ConstructSettingsMenu_NAT_Options { get { return "NAT Options"; } }
		public static string MainMenu_ConstructSettingsMenu_Pause_On_No_Internet { get { return "Pause On No Internet"; } }
		public static string MainMenu_ConstructSettingsMenu_PauseTooltip { get { return "Pause the hotspot while the shared connection has no Internet"; } }
		public static string MainMenu_ConstructSettingsMenu_Prefer_Wi_Fi_Direct { get { return "Prefer Wi-Fi Direct"; } }
		public static string MainMenu_ConstructSettingsMenu_Set_DHCP_Range { get { return "Set DHCP Range"; } }
		public static string MainMenu_ConstructSettingsMenu_Settings { get { return "Settings"; } }
		public static string MainMenu_ConstructSettingsMenu_Show_News_Banners { get { return "Show News Banners"; } }
		public static string MainMenu_ConstructSettingsMenu_Show_Notification_Popups { get { return "Show Notification Popups"; } }
		public static string MainMenu_ConstructSettingsMenu_Startup_Options { get { return "Startup Options"; } }
		public static string MainMenu_ConstructSettingsMenu_UPnP_Server { get { return "UPnP Server"; } }
		public static string MainMenu_ConstructToolsMenu_Activate_License { get { return "Activate License"; } }
		public static string MainMenu_ConstructToolsMenu_Network_Connections { get { return "Network Connections"; } }
		public static string MainMenu_ConstructToolsMenu_Tools { get { return "Tools"; } }
		public static string MainMenu_Exit_Stop_hotspot_on_exit_ { get { return "Stop hotspot on exit?"; } }
		public static string MainMenu_flowMenu_Exit { get { return "Exit"; } }
		public static string MainMenu_flowMenu_Show__0_ { get { return "Show {0}"; } }
		public static string MainMenu_flowMenu_Upgrade_Now { get { return "Upgrade Now"; } }
		public static string MainMenu_Languages { get { return "Languages"; } }
		public static string MainMenu_LaunchEmbeddedStore_Could_not_launch_store { get { return "Could not launch store"; } }
		public static string MainMenu_NetworkAdapters_Could_open_Network_Connections_ { get { return "Could not open Network Connections."; } }
		public static string MainMenu_NetworkAdapters_Program_not_found { get { return "Program not found"; } }
		public static string MainMenu_UpdateCheck_Browser_Error { get { return "Browser Error"; } }
		public static string MainMenu_UpdateCheck_Could_not_check_for_version_update_ { get { return "Could not check for a version update."; } }
		public static string NewUI_AdBlock_Tooltip { get { return "Block ads and trackers for connected clients"; } }
		public static string NewUI_BadInstall_Msg { get { return "{0} is not installed correctly. Please reinstall it."; } }
		public static string NewUI_BadInstall_Title { get { return "Bad Install"; } }
		public static string NewUI_ClickToOpen { get { return "Click to open"; } }
		public static string NewUI_Clients { get { return "Clients"; } }
		public static string NewUI_ClietsTooltip { get { return "Click to show or hide these clients"; } }
		public static string NewUI_ConfigureError_Title { get { return "Configuration Error"; } }
		public static string NewUI_ConnectedLabel { get { return "Connected"; } }
		public static string NewUI_DisablingInternetAll { get { return "Internet access will be disabled for all clients."; } }
		public static string NewUI_DisconnectedClientsTooltip { get { return "Clients that were connected before"; } }
		public static string NewUI_DisconnectedLabel { get { return "Disconnected"; } }
		public static string NewUI_EnablingInternetAll { get { return "Internet access will be enabled for all clients."; } }
		public static string NewUI_FirewallInet_Pro_Tooltip { get { return "Allow clients to reach the Internet {0}"; } }
		public static string NewUI_FirewallInet_Tooltip { get { return "Allow clients to reach the Internet"; } }
		public static string NewUI_FirewallLocal_Pro_Tooltip { get { return "Allow clients to reach the local network {0}"; } }
		public static string NewUI_FirewallLocal_Tooltip { get { return "Allow clients to reach the local network"; } }
		public static string NewUI_Hide { get { return "Hide"; } }
		public static string NewUI_HotspotName_Pro_Tooltip { get { return "Choose any hotspot name {0}"; } }
		public static string NewUI_LocalAccessDisable { get { return "Local network access will be disabled for all clients."; } }
		public static string NewUI_LocalAccessEnable { get { return "Local network access will be enabled for all clients."; } }
		public static string NewUI_Logo_DisabledTooltip { get { return "The hotspot is off"; } }
		public static string NewUI_Logo_PausedTooltip { get { return "The hotspot is paused"; } }
		public static string NewUI_Logo_WaitingTooltip { get { return "Waiting for clients to connect"; } }
		public static string NewUI_NewsError { get { return "Could not load the news."; } }
		public static string NewUI_NewsTooltip { get { return "News"; } }
		public static string NewUI_NoClients { get { return "No clients connected"; } }
		public static string NewUI_RefreshError_Title { get { return "Could not refresh the window."; } }
		public static string NewUI_RefreshSettings { get { return "Refresh settings"; } }
		public static string NewUI_RunningInTray { get { return "{0} is running in the tray"; } }
		public static string NewUI_Settings { get { return "Settings"; } }
		public static string NewUI_Show { get { return "Show"; } }
		public static string NewUI_State_Paused { get { return "{0} is paused"; } }
		public static string NewUI_Status_AdapterHasNoInet { get { return "{0} has no Internet access"; } }
		public static string NewUI_Status_Bridging { get { return "Bridging {0}"; } }
		public static string NewUI_Status_CopyPassword { get { return "Copy the password"; } }
		public static string NewUI_Status_DevicesConnectedTooltip { get { return "Devices connected: {0}"; } }
		public static string NewUI_Status_Disabled { get { return "Hotspot off"; } }
		public static string NewUI_Status_DisabledTooltip { get { return "The hotspot is off"; } }
		public static string NewUI_Status_InitTooltip { get { return "Starting up"; } }
		public static string NewUI_Status_InitTop { get { return "Initializing..."; } }
		public static string NewUI_Status_LowSpeed { get { return "The shared connection is slow"; } }
		public static string NewUI_Status_NoInternetSharing { get { return "No Internet is shared"; } }
		public static string NewUI_Status_PausedBottom { get { return "Waiting for Internet"; } }
		public static string NewUI_Status_PausedTooltip { get { return "The hotspot is paused until Internet is back"; } }
		public static string NewUI_Status_PausedTop { get { return "Hotspot paused"; } }
		public static string NewUI_Status_Repeating_NetworkName { get { return "Repeating {0}"; } }
		public static string NewUI_Status_Restarting { get { return "Restarting..."; } }
		public static string NewUI_Status_Running_SSID_With_Client_Count { get { return "{0}: {1:client;clients} connected"; } }
		public static string NewUI_Status_Running_Tethered_With_Client_Count { get { return "Tethered: {0:client;clients} connected"; } }
		public static string NewUI_Status_ServiceDown { get { return "Service not running"; } }
		public static string NewUI_Status_ServiceDownTooltip { get { return "The service is not running"; } }
		public static string NewUI_Status_Sharing { get { return "Sharing {0}"; } }
		public static string NewUI_Status_SharingWorkingInternet { get { return "Sharing a working Internet connection"; } }
		public static string NewUI_Status_Starting { get { return "Starting..."; } }
		public static string NewUI_Status_Stopping { get { return "Stopping..."; } }
		public static string NewUI_Status_Unknown { get { return "Unknown status"; } }
		public static string NewUI_Status_WaitingTooltip { get { return "Waiting for clients to connect"; } }
		public static string NewUI_UIError { get { return "Something went wrong in the window."; } }
		public static string OK { get { return "OK"; } }
		public static string Privacy_Info_Exposed { get { return "Exposed"; } }
		public static string Privacy_Info_IP { get { return "IP address"; } }
		public static string Privacy_Info_Location { get { return "Location"; } }
		public static string Privacy_Info_Secure { get { return "Secure"; } }
		public static string Privacy_Status_GetSecured { get { return "Get secured"; } }
		public static string Privacy_Status_Title { get { return "Privacy Status"; } }
		public static string RenameDialog_Title { get { return "Rename"; } }
		public static string Resources_NewUI_UIError_Title { get { return "Window Error"; } }
		public static string SecurityPanel_Title { get { return "Security"; } }
		public static string SecurityPanel_Tooltip { get { return "How private your connection is"; } }
		public static string ServiceRestart_AlreadyRunning { get { return "A service restart is already running."; } }
		public static string ServiceRestart_GetHelp { get { return "Get Help"; } }
		public static string ServiceRestart_HelpFailed { get { return "Could not get help: "; } }
		public static string ServiceRestart_HelpFailedTitie { get { return "Help Failed"; } }
		public static string ServiceRestart_Init { get { return "Preparing to restart the service..."; } }
		public static string ServiceRestart_NotResponding { get { return "{0} is not responding."; } }
		public static string ServiceRestart_Restarted { get { return "{0} has restarted."; } }
		public static string ServiceRestart_Restarting { get { return "Restarting {0}..."; } }
		public static string ServiceRestart_Title { get { return " Service Restart"; } }
		public static string ServiceRestart_ViewMore { get { return "View More"; } }
		public static string ServiceRestart_WindowsNetworkingHung { get { return "Windows networking is not responding. Please restart your computer."; } }
		public static string SettingsPanel_24GHz { get { return " (2.4 GHz)"; } }
		public static string SettingsPanel_5GHz { get { return " (5 GHz)"; } }
		public static string SettingsPanel_ACCESS_BRIDGED_Bridged { get { return "Bridged"; } }
		public static string SettingsPanel_ACCESS_ROUTED_Routed { get { return "Routed"; } }
		public static string SettingsPanel_Blocked { get { return "{0} is blocked"; } }
		public static string SettingsPanel_Bridge_Auto { get { return "Bridging needs a chosen Internet connection, not automatic."; } }
		public static string SettingsPanel_Bridge_Disconnected { get { return "The chosen Internet connection is not connected."; } }
		public static string SettingsPanel_Bridge_Dispatch { get { return "A Dispatch connection can't be bridged."; } }
		public static string SettingsPanel_Bridge_Error { get { return "Could not check the network access setting."; } }
		public static string SettingsPanel_Bridge_Mobile { get { return "A mobile broadband connection can't be bridged."; } }
		public static string SettingsPanel_Bridge_NoInet { get { return "Bridging needs an Internet connection to share."; } }
		public static string SettingsPanel_Bridge_Public { get { return "The chosen connection has a public IP address; bridging would expose clients."; } }
		public static string SettingsPanel_Bridge_PublicShort { get { return "Public IP address"; } }
		public static string SettingsPanel_Bridge_Speedify { get { return "A Speedify connection can't be bridged."; } }
		public static string SettingsPanel_Bridge_Unavailable { get { return "Bridging unavailable "; } }
		public static string SettingsPanel_checkForSettingsChange_No_Internet_Sharing { get { return "No Internet Sharing"; } }
		public static string SettingsPanel_doStartButtonClick_internetdisconnected { get { return "The chosen Internet connection is disconnected. Start anyway?"; } }
		public static string SettingsPanel_doStartButtonClick_NoInternetSharing { get { return "No Internet connection is chosen, so clients will not get Internet access. Start anyway?"; } }
		public static string SettingsPanel_doStartButtonClick_nointernetwarning { get { return "The chosen connection has no Internet access. Start anyway?"; } }
		public static string SettingsPanel_doStartButtonClick_slowinternet { get { return "The chosen Internet connection is slow. Start anyway?"; } }
		public static string SettingsPanel_getLabelAutomatic_Automatic { get { return "Automatic"; } }
		public static string SettingsPanel_Inet_Blocked { get { return "Another program is blocking {0} from sharing this connection."; } }
		public static string SettingsPanel_Inet_Blocked_Title { get { return "{0} is blocked"; } }
		public static string SettingsPanel_Inet_error { get { return "Could not check the Internet to share."; } }
		public static string SettingsPanel_Inet_EtherShareover { get { return "This connection is used to share over {0}. Choose another Internet connection."; } }
		public static string SettingsPanel_Inet_EtherShareOverShort { get { return "Used to share over"; } }
		public static string SettingsPanel_Inet_LowSpeed { get { return "Slow Internet"; } }
		public static string SettingsPanel_Inet_LowSpeedResults { get { return "The chosen Internet connection is slow; clients may see low speeds."; } }
		public static string SettingsPanel_Inet_NoInternet { get { return "No Internet"; } }
		public static string SettingsPanel_Inet_NoInternetOn { get { return "{0} has no Internet access."; } }
		public static string SettingsPanel_Inet_None { get { return "Choose an Internet connection to share."; } }
		public static string SettingsPanel_InvalidCharShort { get { return "Invalid character: {0}"; } }
		public static string SettingsPanel_maxFeatureMessage___0__feature_ { get { return "({0} feature)"; } }
		public static string SettingsPanel_Mode_AP_Port { get { return "No Wi-Fi adapter that can host a hotspot was found."; } }
		public static string SettingsPanel_Mode_AP_Unsupported { get { return "Your Wi-Fi adapter does not support hosting a hotspot."; } }
		public static string SettingsPanel_Mode_AP_UnsupportedShort { get { return "Not supported"; } }
		public static string SettingsPanel_Mode_error { get { return "Could not check the sharing mode."; } }
		public static string SettingsPanel_Mode_Ether_Port { get { return "Wired Router mode needs a second network adapter."; } }
		public static string SettingsPanel_Mode_Ether_PROMAX { get { return "Wired Router mode needs a Pro or Max licence. "; } }
		public static string SettingsPanel_Mode_Repeat_MAX { get { return "Wi-Fi Repeater mode needs a Max licence. "; } }
		public static string SettingsPanel_Mode_Repeater_Port { get { return "No adapter for this mode"; } }
		public static string SettingsPanel_NoInternetSharing { get { return "No Internet sharing"; } }
		public static string SettingsPanel_NoSharingModeSelected { get { return "No sharing mode is selected."; } }
		public static string SettingsPanel_Pass_Error { get { return "Could not check the password."; } }
		public static string SettingsPanel_Pass_InvalidChar { get { return "The password can't contain the character {0}."; } }
		public static string SettingsPanel_Pass_Missing { get { return "Enter a password for the hotspot."; } }
		public static string SettingsPanel_Pass_MissingShort { get { return "Password missing"; } }
		public static string SettingsPanel_Pass_Short { get { return "The password must be at least 8 characters long."; } }
		public static string SettingsPanel_Pass_ShortShort { get { return "Password too short"; } }
		public static string SettingsPanel_pboxStart_Click_ { get { return "Please check your settings: {0}"; } }
		public static string SettingsPanel_pboxStart_Click__0__is_not_able_to_function_correctly__because_another_piece_of_software_is_blocking__0____It_is_most_likely_a_third_party_security_software__Please_remove_the_software__or_have_it_unblock__0__to_continue_ { get { return "{0} is not able to function correctly, because another piece of software is blocking {0}. It is most likely a third-party security software. Please remove the software, or have it unblock {0} to continue."; } }
		public static string SettingsPanel_pboxStart_Click_Auto { get { return "Auto"; } }
		public static string SettingsPanel_pboxStart_Click_Blocked { get { return "Blocked"; } }
		public static string SettingsPanel_pboxStart_Click_Error_getting_Internet_GUID { get { return "Error getting Internet GUID"; } }
		public static string SettingsPanel_pboxStart_Click_Error_getting_network_to_repeat { get { return "Error getting network to repeat"; } }
		public static string SettingsPanel_pboxStart_Click_Error_getting_selected_mode { get { return "Error getting selected mode"; } }
		public static string SettingsPanel_pboxStart_Click_Error_getting_settings { get { return "Error getting settings"; } }
		public static string SettingsPanel_pboxStart_Click_Error_getting_Wi_Fi_GUID { get { return "Error getting Wi-Fi GUID"; } }
		public static string SettingsPanel_pboxStart_Click_Invalid_settings { get { return "Invalid settings"; } }
		public static string SettingsPanel_promaxFeatureMessage___0___1__feature_ { get { return "({0}/{1} feature)"; } }
		public static string SettingsPanel_Repeater_Error { get { return "Could not check the Wi-Fi network to repeat."; } }
		public static string SettingsPanel_Repeater_NoneFound { get { return "No network found"; } }
		public static string SettingsPanel_Repeater_NoneSelected { get { return "Choose a Wi-Fi network to repeat."; } }
		public static string SettingsPanel_Repeater_Pause { get { return "The repeated network will be paused while the hotspot starts."; } }
		public static string SettingsPanel_Repeater_PauseSHort { get { return "Network will pause"; } }
		public static string SettingsPanel_Repeater_WPA { get { return "{0} can only repeat networks secured with WPA2."; } }
		public static string SettingsPanel_SettingsPanel_A_restart_is_needed_to_apply_your_firewall_change { get { return "A restart is needed to apply your firewall change."; } }
		public static string SettingsPanel_SettingsPanel_Allow_Ad_Block { get { return "Allow Ad Block"; } }
		public static string SettingsPanel_SettingsPanel_Allow_Internet_Access { get { return "Allow Internet Access"; } }
		public static string SettingsPanel_SettingsPanel_Allow_Local_Network_Access { get { return "Allow Local Network Access"; } }
		public static string SettingsPanel_SettingsPanel_Create_a___ { get { return "Create a..."; } }
		public static string SettingsPanel_SettingsPanel_Firewall { get { return "Firewall"; } }
		public static string SettingsPanel_SettingsPanel_Generate_Password { get { return "Generate Password"; } }
		public static string SettingsPanel_SettingsPanel_Help_me_pick { get { return "Help me pick"; } }
		public static string SettingsPanel_SettingsPanel_Help_picking_best_Internet_Connection { get { return "Help picking the best Internet connection"; } }
		public static string SettingsPanel_SettingsPanel_Hotspot_Name { get { return "Hotspot Name"; } }
		public static string SettingsPanel_SettingsPanel_Initializing { get { return "Initializing"; } }
		public static string SettingsPanel_SettingsPanel_Internet_to_Share { get { return "Internet to Share"; } }
		public static string SettingsPanel_SettingsPanel_Load_bridged { get { return "Routed gives clients addresses of the hotspot; Bridged puts them on the shared network."; } }
		public static string SettingsPanel_SettingsPanel_Load_comborepeater { get { return "The Wi-Fi network to repeat"; } }
		public static string SettingsPanel_SettingsPanel_Load_Start_or_stop_your_hotspot { get { return "Start or stop your hotspot"; } }
		public static string SettingsPanel_SettingsPanel_Load_Turn_your_computer_into_a_WiFi_repeater_and_extend_the_range_of_another_WiFi_network_ { get { return "Turn your computer into a WiFi repeater and extend the range of another WiFi network."; } }
		public static string SettingsPanel_SettingsPanel_Load_Turn_your_PC_into_a_Wi_Fi_Hotspot_and_share_Internet_with_other_devices_ { get { return "Turn your PC into a Wi-Fi Hotspot and share Internet with other devices."; } }
		public static string SettingsPanel_SettingsPanel_Load_wiredtooltip { get { return "Share Internet with devices plugged into this computer's Ethernet port."; } }
		public static string SettingsPanel_SettingsPanel_Network_Access { get { return "Network Access"; } }
		public static string SettingsPanel_SettingsPanel_Password { get { return "Password"; } }
		public static string SettingsPanel_SettingsPanel_Share_Over { get { return "Share Over"; } }
		public static string SettingsPanel_SettingsPanel_The_Service_is_not_running__Click_the_Start_Service_button_below_to_start_the_service_ { get { return "The Service is not running. Click the Start Service button below to start the service."; } }
		public static string SettingsPanel_SettingsPanel_Wi_Fi_Hotspot { get { return "Wi-Fi Hotspot"; } }
		public static string SettingsPanel_SettingsPanel_Wi_Fi_Network_to_Repeat { get { return "Wi-Fi Network to Repeat"; } }
		public static string SettingsPanel_SettingsPanel_Wi_Fi_Repeater { get { return "Wi-Fi Repeater"; } }
		public static string SettingsPanel_SettingsPanel_Wired_Router { get { return "Wired Router"; } }
		public static string SettingsPanel_serviceButton_Start { get { return "Start Hotspot"; } }
		public static string SettingsPanel_serviceButton_StartService { get { return "Start Service"; } }
		public static string SettingsPanel_serviceButton_Stop { get { return "Stop Hotspot"; } }
		public static string SettingsPanel_serviceButton_Update { get { return "Update Hotspot"; } }
		public static string SettingsPanel_SettingsStart_Automatic { get { return "s1249644487"; } }
		public static string SettingsPanel_SettingsStart_Disabled { get { return "s1249644536"; } }
		public static string SettingsPanel_ShareOver_Disconnect { get { return "Sharing over {0} will disconnect this adapter from its current network."; } }
		public static string SettingsPanel_ShareOver_Error { get { return "Could not check the adapter to share over."; } }
		public static string SettingsPanel_ShareOver_NoDevice { get { return "No adapter to share over was found."; } }
		public static string SettingsPanel_ShareOver_NoDeviceSHort { get { return "No adapter"; } }
		public static string SettingsPanel_SSID_Empty { get { return "Enter a name for the hotspot."; } }
		public static string SettingsPanel_SSID_EmptySHort { get { return "Name missing"; } }
		public static string SettingsPanel_SSID_Error { get { return "Could not check the hotspot name."; } }
		public static string SettingsPanel_Unknown { get { return "Unknown error"; } }
		public static string SettingsPanel_Wifi_5G { get { return "Your Wi-Fi adapter can host a faster 5 GHz hotspot."; } }
		public static string SettingsPanel_Wifi_5GShort { get { return "5 GHz available"; } }
		public static string SysTray_Bubble_Bridging { get { return "Bridging {0}"; } }
		public static string SysTray_Bubble_ClickToOpen { get { return "Click to open {0}"; } }
		public static string SysTray_Bubble_ClickToStart { get { return "Click to start your hotspot"; } }
		public static string SysTray_Bubble_Repeating { get { return "Repeating {0}"; } }
		public static string SysTray_Bubble_Running { get { return "{0} is running"; } }
		public static string SysTray_Bubble_RunningInTray { get { return "{0} is running in the tray"; } }
		public static string SysTray_Bubble_Sharing { get { return "Sharing {0}"; } }
		public static string SysTray_Bubble_Started { get { return "Hotspot started"; } }
		public static string SysTray_Bubble_Uptime { get { return "Uptime: {0}"; } }
		public static string Title_CloudUsers { get { return "Cloud Users"; } }
	}
}
