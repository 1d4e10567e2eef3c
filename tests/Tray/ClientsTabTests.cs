using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Ixledor.LibTongue.Properties;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Ixledor.Tests.Core;
using Xunit;

namespace Ixledor.Tests.Tray
{
    /// <summary>
    /// The clients tab, in-process under Xvfb, in an application domain that has the program's
    /// configuration (its service endpoint), over the service stand-in's three clients.
    /// </summary>
    public class ClientsTabTests : IClassFixture<TrayFixture>
    {
        [Fact]
        public void TheListsFollowTheServicesClientsAndARowsMenuActsOnItsClient()
        {
            Assert.NotNull(CoreHome.Folder);
            TrayFixture.Ask(service => service.SetIPRange("192.168.137.1"));
            // The domain is left loaded when the test ends (its window and threads stopped):
            // unloading a domain that drew was seen to crash later windows of the run in libgdiplus.
            AppDomain program = AppDomain.CreateDomain("Ixledor", null, new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(typeof(ClientsTab).Assembly.Location),
                ConfigurationFile = ProgramRunner.Exe("002_Ixledor", "Ixledor.exe") + ".config",
            });
            ClientsTab tab = (ClientsTab)program.CreateInstanceAndUnwrap(typeof(ClientsTab).Assembly.FullName, typeof(ClientsTab).FullName);
            Assert.Equal("laptop tablet | phone | No usage | first client noticed | Disable Internet Access | 254", tab.Run());
            Dictionary<string, IxledorNOWClientData> clients = TrayFixture.Ask(service => service.GetClients()).ToDictionary(c => c.hostname);
            Assert.Equal("Work laptop", clients["laptop"].displayName);
            Assert.False(clients["tablet"].accessRights.Internet);
            Assert.True(clients["laptop"].accessRights.Internet);
            Assert.False(clients.ContainsKey("phone"));
            // The second choice, in range, stands; the client keeps its connection at that address.
            Assert.Equal(("40", "192.168.137.40", ClientState.Connected), (clients["laptop"].StaticIP, clients["laptop"].IP, clients["laptop"].state));
        }
    }

    /// <summary>Runs the tray program's window in the program's domain, as a person would use its clients tab.</summary>
    public sealed class ClientsTab : MarshalByRefObject
    {
        private const string Serial = "ABCDEFGHIJKLMNOPQRSTUVW-AAAAAAA";

        public string Run()
        {
            // As Main does first; the default theme is the one the unlicensed product shows.
            Ixledor.Branding.ThemeFactory.SetDefaultThemeArray(new[] { typeof(IxledorTheme.HotspotTheme.Theme) });
            LicenseManager2.validationPassed = false;
            TrayApplication tray = new TrayApplication();
            MainForm window = TrayApplication.MainWindow;
            // The licence and cache handlers would rebuild the menus on timer threads (see CoreHome.ForgetTrays).
            typeof(LicenseStore).GetField("licenseChanged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(PageCacheWatcher).GetField("completedHandlers", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            try
            {
                // As the program's open-tab argument does.
                window.SelectTabByName(Resources.NewUI_Clients, true);
                Check(WaitFor(() => Rows(ClientLists.GetConnectedPanel()).Count == 2), "two connected rows");
                // The disconnected client's list is made when its box is first opened.
                window.disconnectedBox.Open = true;
                Check(WaitFor(() => Rows(ClientLists.GetHistoryPanel()).Count == 1), "one disconnected row");
                List<string> shown = new List<string>
                {
                    string.Join(" ", Rows(ClientLists.GetConnectedPanel()).Select(row => row.GetClientData().hostname)),
                    Rows(ClientLists.GetHistoryPanel())[0].GetClientData().hostname,
                    Texts(Row("tablet")).Contains(Resources.ClientRow_updateUsageData_No_Usage) ? Resources.ClientRow_updateUsageData_No_Usage : "no usage line",
                    UIOptionsStore.GetOptions().seenFirstClientNag ? "first client noticed" : "no first-client notice",
                };

                Choose(Row("laptop"), Resources.ClientRow_Rename, dialog =>
                {
                    Find<TextBox>(dialog).Single().Text = "Work laptop";
                    Find<Button>(dialog).Single(button => button.Text == Resources.OK).PerformClick();
                });
                shown.Add(Choose(Row("tablet"), Resources.ClientRow_contextPeers_Opening_Disable_Internet_Access));

                // Unlicensed, the static address item is disabled; the state an accepted serial
                // leaves is set here, behind the check.
                ProductCatalog.LoadFromResource().BuildRecord(Serial, "owner");
                LicenseManager2.validationPassed = true;
                string sent = null;
                foreach (string typed in new[] { "300", "40" })
                {
                    Choose(Row("laptop"), Resources.ClientRow_contextPeers_Opening_Set_Static_IP_Address, dialog =>
                    {
                        NumericUpDown number = Find<NumericUpDown>(dialog).Single();
                        Find<RadioButton>(dialog).Last().Checked = true;
                        number.Text = typed;
                        sent = sent ?? number.Value.ToString();
                        Find<Button>(dialog).Single(button => button.Text == Resources.OK).PerformClick();
                    });
                }
                // An address outside the range is refused: the largest in range is sent instead.
                shown.Add(sent);
                Choose(Rows(ClientLists.GetHistoryPanel())[0], Resources.ClientRow_Remove);
                Check(WaitFor(() => Rows(ClientLists.GetHistoryPanel()).Count == 0), "the removed client's row gone");
                Check(WaitFor(() => Row("laptop").GetClientData().IP == "192.168.137.40" && Row("laptop").Parent.Parent == ClientLists.GetConnectedPanel()), "the laptop at its static address");
                return string.Join(" | ", shown);
            }
            finally
            {
                LicenseManager2.validationPassed = false;
                MainForm.PollingEnabled = false;
                // Ends the client list's poll loop, as its finalizer would.
                object updater = typeof(MainForm).GetField("clientListUpdater", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
                ((AutoResetEvent)typeof(ClientListUpdater).GetField("pingEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(updater)).Set();
                tray.Dispose();
                window.Dispose();
            }
        }

        /// <summary>Xunit's exceptions can't leave this domain; this one can.</summary>
        private static void Check(bool condition, string what)
        {
            if (!condition)
            {
                throw new InvalidOperationException("Not so: " + what);
            }
        }

        private static List<ClientRow> Rows(Control list)
        {
            return list.Controls.OfType<ClientStatusBox>().Select(box => box.GetView()).ToList();
        }

        private static ClientRow Row(string hostname)
        {
            return Rows(ClientLists.GetConnectedPanel()).Single(row => row.GetClientData().hostname == hostname);
        }

        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T inner in Find<T>(child))
                {
                    yield return inner;
                }
            }
        }

        private static List<string> Texts(Control parent)
        {
            return Find<Control>(parent).Select(control => control.Text).ToList();
        }

        /// <summary>
        /// Opens the row's menu (its Opening handler sets the items as a right click does), clicks
        /// the item whose text starts so, and answers the dialog it shows. Gives the item's text.
        /// </summary>
        private static string Choose(ClientRow row, string text, Action<Form> answer = null)
        {
            ContextMenuStrip menu = row.ContextMenuStrip;
            menu.Show(row, 5, 5);
            ToolStripItem item = menu.Items.Cast<ToolStripItem>().Single(i => i.Text.StartsWith(text));
            string itemText = item.Text;
            Check(item.Enabled, itemText);
            menu.Close();
            // The dialog is answered from a timer of its modal loop; one left open after 30 s (such
            // as an error box over it) is closed, so that the test goes on and fails.
            string failure = null;
            Stopwatch watch = Stopwatch.StartNew();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 250 };
            timer.Tick += delegate
            {
                List<Form> open = Application.OpenForms.Cast<Form>().Where(form => form.Modal && form.Visible).ToList();
                if (watch.Elapsed.TotalSeconds > 30)
                {
                    failure = failure ?? "a dialog still open after " + itemText + ": " + string.Join(", ", open.Select(form => form.Text));
                    open.ForEach(form => form.Close());
                }
                else if (answer != null && open.Count > 0)
                {
                    Action<Form> answering = answer;
                    answer = null;
                    try
                    {
                        answering(open[0]);
                    }
                    catch (Exception e)
                    {
                        failure = e.ToString();
                        open[0].Close();
                    }
                }
            };
            timer.Start();
            item.PerformClick();
            timer.Dispose();
            Check(failure == null, failure);
            return itemText;
        }

        /// <summary>TrayFixture.WaitFor, with this thread's window messages handled meanwhile.</summary>
        private static bool WaitFor(Func<bool> condition)
        {
            return TrayFixture.WaitFor(() =>
            {
                Application.DoEvents();
                return condition();
            }, 30);
        }
    }
}
