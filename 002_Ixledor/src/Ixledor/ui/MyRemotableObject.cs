/*
 * Receives argument arrays through a MarshalByRefObject, so callers in another application domain
 * reach it through a proxy, and turns them into UI actions. Show looks at args[0]: an empty array,
 * a prefix that is parsed as a URI whose host picks the action, or one of several fixed tokens.
 * Each action is posted with BeginInvoke to either the main window or the GuiCentral instance.
 * Both targets are fetched once at the start of each call, and an action whose target is null is
 * dropped.
 */
using System;
using UiElements;
using log4net;

namespace Ixledor.ui {
    public class MyRemotableObject : MarshalByRefObject {
        private static readonly ILog log=LogManager.GetLogger(typeof(MyRemotableObject));

        public MyRemotableObject() {
        }
        
        /// <summary>
        /// Only args[0] is inspected, plus args[1] for one token; a first argument that matches no
        /// branch does nothing.
        /// </summary>
        public void Show(String[] args) {
            log.Debug(ay.xe(-2101425806));
            MainWindow mainWindow=GuiCentral.aig;
            GuiCentral guiCentral=GuiCentral.ait();
            
            // An empty array is taken as a rejected authentication.
            if(args.Length==0) {
                if(mainWindow!=null) {
                    // BeginInvoke queues the delegate on the window's UI thread and returns at
                    // once, so Show never waits for the UI work to finish.
                    mainWindow.BeginInvoke(new UiCallback(delegate {
                        mainWindow.AuthRejected();
                    }));
                }
            } else if(args[0].StartsWith(ay.xe(-2101425831))) {
                try {
                    // Parsing can throw on a malformed string. The catch below logs it so the
                    // exception does not reach the caller, and only this branch has that guard.
                    Uri uri=new Uri(args[0]);
                    if(uri.Host.Equals(ay.xe(-2101425875))) {
                        if(mainWindow!=null) {
                            mainWindow.BeginInvoke(new UiCallback(delegate {
                                mainWindow.AuthAccepted();
                            }));
                        }
                    } else if(uri.Host.Equals(ay.xe(-2101425864))) {
                        // Segments splits the path, so for the path /a/b it gives "/", "a/", "b".
                        // Only the last segment is handed on.
                        String[] segments=uri.Segments;
                        if(segments.Length>0 ) {
                            if(mainWindow!=null) {
                                mainWindow.BeginInvoke(new UiCallback(delegate {
                                                            mainWindow.HandleUrlSegment(segments[segments.Length-1]);
                                                        }));
                            }
                        } else {
                            if(mainWindow!=null) {
                                mainWindow.BeginInvoke(new UiCallback(delegate {
                                    mainWindow.HandleUrl();
                                }));
                            }
                        }
                    }
                } catch(Exception ex) {
                    log.Error(ay.xe(-2101425918),ex);
                }
            } else if(args[0].Equals(ay.xe(-2101425951))) {
                if(guiCentral!=null) {
                    guiCentral.BeginInvoke(new UiCallback(delegate {
                        guiCentral.ChargeFinished();
                    }));
                }
            } else if(args[0].Equals(ay.xe(-2101425940))) {
                if(guiCentral!=null) {
                    guiCentral.BeginInvoke(new UiCallback(delegate {
                        guiCentral.ChargeRejected();
                    }));
                }
            } else if(args[0].Equals(ay.xe(-2101425864))) {
                // This token is the same value checked as a URI host above. On its own it shuts
                // the window down, and with a second argument it passes that argument on as a
                // command.
                if(args.Length<2) {
                    if(mainWindow!=null) {
                        mainWindow.BeginInvoke(new UiCallback(delegate {
                            mainWindow.Shutdown();
                        }));
                    }
                } else {
                    if(mainWindow!=null) {
                        mainWindow.BeginInvoke(new UiCallback(delegate {
                            mainWindow.HandleCommand(args[1]);
                        }));
                    }
                }
            } else if(args[0].Equals(ay.xe(-2101425875))) {
                if(mainWindow!=null) {
                    mainWindow.BeginInvoke(new UiCallback(delegate {
                        mainWindow.Restore();
                    }));
                }
            }
        }

        /// <summary>
        /// BeginInvoke takes a Delegate, so anonymous methods need this concrete parameterless type
        /// to be passed to it.
        /// </summary>
        private delegate void UiCallback();
    }
}
