/*
 * A background thread polls a WCF client for the client list every five seconds and hands each
 * result to the UI thread through BeginInvoke. One ClientStatusBox per client is kept in
 * SuperTooltipBackup, keyed by MacString. Each box sits in the panel that LMGetControl picks for
 * its state. When a state changes, the box moves between panels, its view is refreshed, and a tray
 * balloon, a timed crash report and a one-time first-client prompt may follow. OnClientUpdated
 * holds a SmartLock on IxledorCloudClientSyncRoot around its work. The stop, remove, start and
 * error callbacks do nothing here.
 */
using Ixledor.LibTongue.Properties;
using Ixledor.Library.Threading;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.UiElements;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Threading = System.Threading;

/// <summary>
/// Polls the service for its clients and keeps the client list panels,
/// the tray balloons and the first client notice up to date.
/// </summary>
internal sealed partial class ClientListUpdater : ClientModel {
    /// <summary>
    /// Starts unsignaled, so the monitor loop keeps polling until something sets it.
    /// </summary>
    private Threading.AutoResetEvent pingEvent;
    public ClientListUpdater(IIxledorCloudClientHandler delegateService) : base(Resources.Title_CloudUsers, delegateService) {
        pingEvent = new Threading.AutoResetEvent(false);

        // Add WCF monitoring thread
        var t = new Threading.Thread(new Threading.ThreadStart(this.WCFMonitorLoop));
        // A background thread does not keep the process alive at exit.
        t.IsBackground = true;
        t.Name = @"IxledorCloudServiceUiThread" + t.ManagedThreadId;
        t.Start();
    }

    ~ClientListUpdater() {
        pingEvent.Set(); // Forces the thread to stop
    }

    #region WCF Monitor Thread

    private void WCFMonitorLoop() {
        // WaitOne returns false on a 5000 ms timeout, so each poll follows a five second wait, and
        // the first one comes five seconds after construction. Once pingEvent is set, the loop
        // ends.
        while(!pingEvent.WaitOne(5000)) {
            // Declared outside the try so the finally block can close it.
            IxledorWCFClient wcfClient = null;
            try {
                wcfClient = new IxledorWCFClient();

                // This is blocking, which is why we are on our own thread.
                var clients = wcfClient.GetClients();

                // Update UI
                MainForm.GetInstance().BeginInvoke(new MethodInvoker(delegate () {
                    // Queued with BeginInvoke, so the polling thread does not wait for the UI to
                    // process this pass's clients.
                    ServiceEventUpdateClientsList(clients);
                }));
            } catch(Exception e) {
                // Failures are only logged, and the loop retries on the next five second tick.
                log.Error("Error during client update", e);
            } finally {
                // Close is tried first. If Close throws, wcfClient is still non-null and Abort
                // tears the channel down instead.
                try {
                    if(wcfClient != null) {
                        wcfClient.Close();
                        wcfClient = null;
                    }
                } catch(Exception) {
                    if(wcfClient != null) {
                        wcfClient.Abort();
                    }
                }
            }
        }
    }

    #endregion WCF Monitor Thread

    #region WCF Event Methods

    /// <summary>
    /// Only moves an existing box. It uses the incoming client just for its MacString. The target
    /// panel comes from the cached data in the view's Tag, not from the new client's state.
    /// </summary>
    private void LMAddUserData(IxledorNOWClientData client) {
        if(client == null) {
            return;
        }

        log.Debug(@"[ClientAdd] state data for @ " + client.MacString);

        // We want to get the string of the connected MacString, if possible
        String key = client.MacString;

        ClientStatusBox getClient = null;
        // An unknown MacString leaves getClient null, and the method returns.
        SuperTooltipBackup.TryGetValue(key, out getClient);
        if(getClient == null)
            return; // skip it

        IxledorNOWClientData cacheData = (IxledorNOWClientData)getClient.GetView().Tag;

        ListPanel user = LMGetControl(cacheData);
        if(user == null)
            return;

        // must make sure things were updated on screen
        try {
            // Invoke needs a created handle, so panels without one, or already disposed, are
            // skipped. Invoke is synchronous and blocks this thread until the UI thread has run
            // the delegate.
            if(user.IsHandleCreated && !user.IsDisposed) {
                user.Invoke(new MethodInvoker(delegate () {
                    user.Controls.Add(getClient);
                }));
            }
        } catch(Exception e) {
            log.Error("[ClientAdd] error updating screen", e);
        }
    }

    /// <summary>
    /// Connected maps to the connected panel and Disconnected to the history panel. Disconnecting
    /// gets null silently, and Connecting or any other state logs an error. Callers treat null as
    /// not shown in any list.
    /// </summary>
    private ListPanel LMGetControl(IxledorNOWClientData client) {
        switch(client.state) {
            case ClientState.Connected:
                return ClientLists.GetConnectedPanel();
            case ClientState.Disconnected:
                return ClientLists.GetHistoryPanel();
            case ClientState.Disconnecting:
                return null;
            case ClientState.Connecting:
                log.Error("[ClientList] no list for a connecting client");
                return null;
            default:
                log.Error("[ClientList] unknown client state");
                return null;
        }
    }

    /// <summary>
    /// Only updates speed and usage for a box already known by its MacString. Unknown clients are
    /// ignored.
    /// </summary>
    private void LMUpdateUserUsage(IxledorNOWClientData client) {
        if(client == null) {
            return;
        }

        String key = client.MacString;
        ClientStatusBox getClient = null;
        SuperTooltipBackup.TryGetValue(key, out getClient);
        if(getClient != null) {
            getClient.GetView().ApplySpeedAndUsage(client);
        }
    }

    private void LMUpdateUserState(IxledorNOWClientData client) {
        if(client == null) {
            return;
        }

        String key = client.MacString;
        ClientStatusBox getClient = null;
        SuperTooltipBackup.TryGetValue(key, out getClient);
        if(getClient != null) {
            // The Tag holds the data the box was last placed with, so comparing it to the incoming
            // state tells whether the box must move panels.
            IxledorNOWClientData cacheData = (IxledorNOWClientData)getClient.GetView().Tag;
            if(cacheData.state != client.state) {
                // Take the client out of the list of its old state
                ListPanel user = LMGetControl(cacheData);
                if(user != null) {
                    try {
                        if(user.IsHandleCreated && !user.IsDisposed) {
                            user.Invoke(new MethodInvoker(delegate () {
                                user.Controls.Remove(getClient);
                            }));
                        }
                    } catch(Exception e) {
                        log.Error("[ClientState] error updating screen", e);
                    }
                }

                // and put it into the list of its new state
                user = LMGetControl(client);
                if(user != null) {
                    try {
                        if(user.IsHandleCreated && !user.IsDisposed) {
                            user.Invoke(new MethodInvoker(delegate () {
                                user.Controls.Add(getClient);
                            }));
                        }
                    } catch(Exception e) {
                        log.Error("[ClientState] error updating screen", e);
                    }
                }

                // IsExpired followed by SaveTimestamp limits the crash report to once per
                // CacheClock period, and only on a change to Connected.
                if(client.state == ClientState.Connected && CacheClock.IsExpired()) {
                    CrashReporter.ReportDefault();
                    CacheClock.SaveTimestamp();
                }

                ShowConnectedBalloon(client, ClientRow.GetPeerInfoLines(client));
            }

            // Computed before ApplyClientData overwrites the view's data. Reversing the two lines
            // would always give false.
            bool stateChanged = !(client.state == getClient.GetView().GetClientData().state);
            getClient.GetView().ApplyClientData(client);
            if(stateChanged) {
                getClient.SyncOpenState();
            }
        }

        // Runs even when no box exists for this MacString.
        CheckFirstClientNag(client);
    }

    private void CheckFirstClientNag(IxledorNOWClientData client) {
        try {
            // The flag is saved before the prompt is shown, so the prompt appears at most once
            // even if ShowPrompt throws. The catch only logs.
            if(client.state == ClientState.Connected && !UIOptionsStore.GetOptions().seenFirstClientNag) {
                UIOptionsStore.GetOptions().seenFirstClientNag = true;
                UIOptionsStore.SaveCurrentOptions();
                MainForm.GetInstance().ShowPrompt("firstclient", null);
            }
        } catch(Exception e) {
            log.Error("Error showing the first client notice", e);
        }
    }

    /// <summary>
    /// Creates a box when none exists yet, then reinitialises it and syncs its open state. A client
    /// whose state has no panel (Connecting, Disconnecting) gets no box, and the box steps are
    /// skipped.
    /// </summary>
    private void LMRefreshUser(IxledorNOWClientData client) {
        if(client == null) {
            return;
        }

        log.Debug(@"[ClientAdd] state connecting for @ " + client.MacString);

        // We want to get the string of the connected MacString, if possible
        String key = client.MacString;
        ClientStatusBox getClient = null;
        SuperTooltipBackup.TryGetValue(key, out getClient);
        if(getClient == null) {
            ListPanel user = LMGetControl(client);
            if(user != null) {
                try {
                    if(user.IsHandleCreated && !user.IsDisposed) {
                        user.Invoke(new MethodInvoker(delegate () {
                            // The box and its dictionary entry are made on the UI thread. Because
                            // Invoke waits, getClient is set before the check below.
                            getClient = new ClientStatusBox(client);
                            SuperTooltipBackup[key] = getClient;
                            user.Controls.Add(getClient);
                        }));
                    }
                } catch(Exception e) {
                    log.Error("[ClientRefresh] error updating screen", e);
                }
            }
        }

        if(getClient != null) {
            getClient.GetView().ReinitializeRow();
            getClient.SyncOpenState();
            ShowConnectedBalloon(client, ClientRow.GetPeerInfoLines(client));
        }

        if(client.state == ClientState.Connected && CacheClock.IsExpired()) {
            CrashReporter.ReportDefault();
            CacheClock.SaveTimestamp();
        }

        CheckFirstClientNag(client);
    }

    /// <summary>
    /// The first line is the balloon's name, or the unknown-name resource when the list is empty.
    /// The remaining lines follow one per line, then the connect time. For example, lines A, B, C
    /// give title text with A and the body B, C plus the time. Nothing is shown unless the client
    /// is Connected and a tray instance exists.
    /// </summary>
    private static void ShowConnectedBalloon(IxledorNOWClientData client, List<string> lines) {
        if(client.state == ClientState.Connected && TrayApplication.GetInstance() != null) {
            string name = Resources.HotspotClientGroup_Bubble_Unknown;
            if(lines.Count > 0) {
                name = lines[0];
            }

            StringBuilder details = new StringBuilder();
            for(int i = 1; i < lines.Count; i++) {
                details.AppendLine(lines[i]);
            }
            details.AppendFormat(Resources.HotspotClientGroup_Bubble_ConnectTime, client.dateconnected.ToString());

            TrayApplication.GetInstance().ShowBalloon(1000, string.Format(Resources.HotspotClientGroup_BubbleConnected, name), details.ToString(), ToolTipIcon.Info);
        }
    }

    public override void OnStopped() {
    }

    public override void OnClientUpdated(IxledorNOWClientData client) {
        // Disposing through using releases the SmartLock even if LMAddUserData throws.
        using(var smartLock = new SmartLock("ClientListUpdater", IxledorCloudClientSyncRoot, 5000)) {
            LMAddUserData(client);
        }
    }

    public override void OnClientRemoved(IxledorNOWClientData client) {
    }

    public override void OnStarted() {
    }

    public override void OnError(string message) {
    }

    #endregion WCF Event Methods

}
