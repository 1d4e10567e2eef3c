/*
 * Connects the host's plugin interfaces to a local daemon through the static SwitchdOps RPC
 * wrappers, and presents that daemon's virtual network adapter to the host. On PreStartup the
 * plugin switches to the hub role. Unless the daemon already reports a server, the same role and a
 * logged-in state, it then sets the role and logs in, waiting about five seconds for state 2.
 * PostStartup starts a background thread that polls the daemon every three seconds and raises
 * shouldStop after three polls in a row without state 2; PreShutdown ends that loop and
 * PostShutdown logs out. Login and SetRole turn caught exceptions into a false result plus a
 * message in lastError, which GetLastError returns.
 */
using Ixledor.Plugin;
using Ixledor.Plugin.Settings;
using log4net;
using log4net.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace Ixledor.Switchboard
{
    /// <summary>
    /// One instance holds both the startup state and the monitor thread: role starts as client in
    /// the constructor, PreStartup changes it to hub, and that value decides whether PostStartup
    /// starts monitoring.
    /// </summary>
    public class InterfacePlugin : IServerPlugin, IShareablePlugin
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(InterfacePlugin));

        /// <summary>
        /// Compared as a string against the daemon's own role and sent to it by SetRole, so the
        /// spelling must match what the daemon returns.
        /// </summary>
        protected string role;
        protected string name;
        protected string description;
        protected string author;
        protected string version;
        protected Guid guid;
        /// <summary>
        /// Message for the host, overwritten by the latest failing step; successful steps never
        /// clear it.
        /// </summary>
        protected string lastError;

        protected IServerPluginHost host;

        /// <summary>
        /// Written by the monitor thread and reset by PostStartup; ShouldStop hands the current
        /// value to the host.
        /// </summary>
        protected bool shouldStop = false;
        /// <summary>
        /// Loop condition of the monitor thread; once PreShutdown clears it, the loop exits after
        /// its current sleep.
        /// </summary>
        protected bool monitorRun = false;

        /// <summary>
        /// The single monitor thread; PostStartup replaces it on each hub start.
        /// </summary>
        Thread t;

        /// <summary>
        /// Starts true, but the constructor sets it to false, so IsOkToPause returns false for
        /// every adapter unless a subclass changes it.
        /// </summary>
        protected bool isOkToPause = true;

        public InterfacePlugin()
        {
            name = "Switchboard Login Settings";
            description = "Switchboard Wrapper";
            author = "Ixledor";
            version = "1.0.0";
            guid = new Guid("5d668d6e-eb88-4358-b42f-037808e82815");
            // Initial role only; PreStartup overwrites it with hub before the startup checks run.
            role = "client";
            isOkToPause = false;
        }

        public Guid GUID => guid;

        public String Description => description;

        public string Author => author;

        public IServerPluginHost Host
        {
            get
            {
                return host;
            }
            set
            {
                host = value;
            }
        }

        public String Name => name;

        public String Version => version;

        public void Initialize() { }

        public void Dispose() { }

        public void SettingChanged(PluginSetting setting) { }


        #region IDialerPlugin

        public bool IsOkToPause(PluggableAdapter adapter)
        {
            return isOkToPause;
        }

        public bool ShouldStop()
        {
            return shouldStop;
        }

        public void OnIdle(PluggableAdapter adapter, bool isIdle) { }

        public void OnClientConnect(PluggableAdapter adapter, int numConnectedClients) { }

        #endregion

        #region IShareablePlugin
        /// <summary>
        /// The bool is sent to the daemon as the string yes or no; an RPC exception is not caught
        /// here and reaches the caller.
        /// </summary>
        void IShareablePlugin.OnHasInternet(bool hasInternet)
        {
            string hasInternetStr = "";
            if (hasInternet)
            {
                hasInternetStr = "yes";
            }
            else
            {
                hasInternetStr = "no";
            }

            SwitchdOps.setHasInternet(hasInternetStr);
        }

        /// <summary>
        /// Forcing hub before startupRoutine means configurationCorrect compares the daemon against
        /// hub, and the client-only hub connection step is skipped.
        /// </summary>
        bool IShareablePlugin.PreStartup(PluggableAdapter adapter)
        {
            role = "hub";
            return startupRoutine(adapter);
        }

        /// <summary>
        /// Returns true at once when the daemon already matches. Otherwise it runs SetRole, then
        /// Login, then, for the client role, connectToHub, stopping at the first one that returns
        /// false.
        /// </summary>
        private bool startupRoutine(PluggableAdapter adapter)
        {
            if (!configurationCorrect())
            {
                if (!SetRole())
                {
                    return false;
                }

                if (!Login())
                {
                    return false;
                }

                if (role.Equals("client"))
                {
                    if (!connectToHub())
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// All three checks must pass: a non-empty server, a daemon role equal to the role field
        /// (ordinal string comparison), and a logged-in state. Any exception counts as incorrect,
        /// which sends startupRoutine through the full setup.
        /// </summary>
        private bool configurationCorrect()
        {
            try
            {
                string server = SwitchdOps.getServer();

                if (string.IsNullOrEmpty(server))
                {
                    Host.LogDebug(this, "configurationCorrect: no server set");
                    return false;
                }

                string currentRole = SwitchdOps.getRole();
                Host.LogDebug(this, "configurationCorrect: current role = " + currentRole);
                if (currentRole != role)
                {
                    Host.LogDebug(this, "configurationCorrect: incorrect role");
                    return false;
                }

                if (!isCurrentlyLoggedIn())
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Host.LogError(this, "configurationCorrect", ex);
                return false;
            }
        }

        /// <summary>
        /// States 2 and 4 or higher count as logged in; 0, 1, 3 and negative values do not. The
        /// wait loop in Login is stricter and accepts only 2.
        /// </summary>
        private bool isCurrentlyLoggedIn()
        {
            int state = SwitchdOps.getState();
            if (state == 2 || state >= 4) return true;
            else return false;
        }

        protected bool connectToHub()
        {
            lastError = "Not implemented";
            return false;
        }

        /// <summary>
        /// Returns true at once if already logged in. Otherwise it calls the daemon's login and
        /// polls getState every 500 ms until it reads exactly 2, giving up after ten polls at 0,
        /// 500, up to 4500 ms. That takes about five seconds plus the RPC time of each call. In
        /// client role it then waits up to the same limit for a non-empty roster, but returns true
        /// even if the roster stays empty.
        /// </summary>
        private bool Login()
        {
            try
            {
                if (isCurrentlyLoggedIn())
                {
                    return true;
                }

                Host.LogDebug(this, "Login: logging in");
                int loginResult = SwitchdOps.login();
                Host.LogDebug(this, "Login: loginResult = " + loginResult);
                // Exceptions raised while polling get their own log message; the outer catch
                // covers the first state check and the login call.
                try
                {
                    const int MAX_SLEEP = 5000;
                    const int SLEEP_INTERVAL = 500;
                    bool success = false;
                    for (int sleepingFor = 0; sleepingFor < MAX_SLEEP; sleepingFor += SLEEP_INTERVAL)
                    {
                        if (SwitchdOps.getState() == 2/*STATE_REGISTER*/)
                        {
                            Host.LogDebug(this, "Login: login successful");
                            success = true;
                            break;
                        }
                        Thread.Sleep(SLEEP_INTERVAL);
                    }

                    if (success)
                    {
                        if (role == "client")
                        {
                            //wait to get hub's list
                            for (int sleepingFor = 0; sleepingFor < MAX_SLEEP; sleepingFor += SLEEP_INTERVAL)
                            {
                                if (SwitchdOps.getRoster().Length > 0)
                                {
                                    break;
                                }
                                Thread.Sleep(SLEEP_INTERVAL);
                            }
                        }
                    }
                    else
                    {
                        Host.LogError(this, "Login: login unsuccessful");
                        lastError = "Please login to Switchboard through the Switchboard tab first";
                    }

                    return success;
                }
                catch (Exception ex)
                {
                    Host.LogError(this, "Login : problem checking login status", ex);
                    lastError = "Could not login to authentication server";
                    return false;
                }
            }
            catch (Exception ex)
            {
                Host.LogError(this, "Login", ex);
                lastError = "Could not login to authentication server";
                return false;
            }
        }

        /// <summary>
        /// Builds user@domain from two separate RPC calls, or returns null when not logged in or
        /// when any call throws.
        /// </summary>
        private string getLoggedInUser()
        {
            try
            {
                if (isCurrentlyLoggedIn())
                {
                    return SwitchdOps.getUser() + "@" + SwitchdOps.getDomain();
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Calls setRole only when the daemon reports a different role. The numeric result is only
        /// logged, so any result counts as success and only an exception yields false.
        /// </summary>
        private bool SetRole()
        {
            int setRoleResult;

            string currentRole = SwitchdOps.getRole();

            try
            {
                if (currentRole != role)
                {
                    Host.LogDebug(this, "SetRole: setting role to " + role);
                    setRoleResult = SwitchdOps.setRole(role);
                    Host.LogDebug(this, "SetRole: setRoleResult = " + setRoleResult);
                }
                return true;
            }
            catch (Exception ex)
            {
                Host.LogError(this, "SetRole", ex);
                lastError = "Could not set switchboard role";
                return false;
            }
        }

        /// <summary>
        /// Logout errors are swallowed, so shutdown goes on even if the daemon cannot be reached.
        /// </summary>
        private void tearDownConnection()
        {
            try
            {
                Host.LogDebug(this, "tearDownConnection: logging out");
                int logoutResult = SwitchdOps.logout();
                Host.LogDebug(this, "tearDownConnection: logoutResult = " + logoutResult);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Takes the first of the daemon's current connections, an empty string when there are
        /// none, and null when the RPC throws.
        /// </summary>
        private string getCurrentHub()
        {
            try
            {
                string[] hubs = SwitchdOps.getCurrentConnections();
                string currentHub = "";
                if (hubs.Length > 0)
                {
                    currentHub = hubs[0];
                }
                Host.LogDebug(this, "getCurrentHub:currentHub:" + currentHub);
                return currentHub;
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Only the hub role gets a monitor; any other role returns true without starting a thread.
        /// A monitor still alive from an earlier start is aborted before the new one is created.
        /// </summary>
        public virtual bool PostStartup(PluggableAdapter adapter)
        {
            shouldStop = false;
            if (role == "hub")
            {
                monitorRun = true;
                if (t != null && t.IsAlive)
                {
                    t.Abort();
                }
                t = new Thread(() =>
                {
                    // Counts consecutive polls without state 2 and resets on state 2. Trace:
                    // misses at 0 s, 3 s and 6 s give 1, 2 and 3, and the third sets shouldStop;
                    // the next state 2 clears it again.
                    int disconnectedCtr = 0;
                    while (monitorRun)
                    {
                        // A failed call is logged and counted as a poll without state 2.
                        int state;
                        try
                        {
                            state = SwitchdOps.getState();
                        }
                        catch (Exception ex)
                        {
                            Host.LogError(this, "SwitchboardHubMonitor", ex);
                            state = -1;
                        }
                        if (state == 2 /*STATE_REGISTER*/)
                        {
                            shouldStop = false;
                            disconnectedCtr = 0;
                        }
                        else
                        {
                            disconnectedCtr++;
                        }

                        if (disconnectedCtr > 2) //6 second window
                        {
                            shouldStop = true;
                        }

                        Thread.Sleep(3000);
                    }
                });
                t.Name = "SwitchboardHubMonitor";
                // A background thread does not keep the process alive at exit.
                t.IsBackground = true;
                t.Start();
            }
            return true;
        }

        /// <summary>
        /// Only signals the monitor loop and does not wait for the thread, which may still be in
        /// its three-second sleep.
        /// </summary>
        public virtual bool PreShutdown(PluggableAdapter adapter)
        {
            monitorRun = false;
            return true;

        }

        public virtual bool PostShutdown(PluggableAdapter adapter)
        {
            tearDownConnection();
            return true;
        }

        /// <summary>
        /// Always asks for the hub adapter set, whatever the current role.
        /// </summary>
        PluggableAdapter[] IShareablePlugin.GetAdapters()
        {
            return GetAdaptersForRole("hub");
        }

        /// <summary>
        /// Matches interface descriptions after lower-casing them, so case is ignored, and returns
        /// a single-element array or an empty one when nothing matches. IP and MAC stay null, speed
        /// is -1 and the internet and restriction flags are false, whatever the real interface
        /// reports.
        /// </summary>
        private PluggableAdapter[] GetAdaptersForRole(string role)
        {
            List<PluggableAdapter> list = new List<PluggableAdapter>();

            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.Description.ToLower().StartsWith("ixledor switchboard virtual adapter"))
                {
                    PluggableAdapter adapter = new PluggableAdapter();
                    adapter.Name = "Ixledor Switchboard Virtual Adapter";
                    adapter.GUID = networkInterface.Id;
                    adapter.Ip = null;
                    adapter.Mac = null;
                    adapter.Medium = (NetworkInterfaceType)129;
                    adapter.Speed = -1;
                    adapter.hasInternet = false;
                    adapter.WarnNoInternet = false;
                    adapter.isRestricted = false;
                    // The adapter carries this plugin as its dialer only when the runtime type
                    // implements IDialerPlugin; the shareable cast below always succeeds because
                    // the class declares IShareablePlugin.
                    if (this is IDialerPlugin)
                    {
                        adapter.dialerInterface = (IDialerPlugin)this;
                    }
                    else
                    {
                        adapter.dialerInterface = null;
                    }

                    if (this is IShareablePlugin)
                    {
                        adapter.shareableInterface = (IShareablePlugin)this;
                    }
                    else
                    {
                        adapter.shareableInterface = null;
                    }
                    list.Add(adapter);
                    // Stops at the first match, so a second matching interface is never reported.
                    break;
                }
            }
            return list.ToArray();
        }

        private PluginSetting[] GetSettings(string role)
        {
            return new PluginSetting[] { };
        }

        protected PluginSetting GetCurrentSetting(string setting)
        {
            PluginSetting defaultSetting = GetDefaultSetting(this, setting);
            PluginSetting currentSetting = null;
            return currentSetting;
        }

        /// <summary>
        /// Subclasses override this to supply defaults; the base returns null for every setting.
        /// </summary>
        protected virtual PluginSetting GetDefaultSetting(IPlugin plugin, string setting)
        {
            return null;
        }

        public string GetLastError()
        {
            return lastError;
        }
        #endregion

    }
}
