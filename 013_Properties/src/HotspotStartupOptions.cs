/*
 * Startup options for the hotspot application. Interface startup is controlled by a named value in
 * a LocalMachine registry key. Functionality startup is read and written through the service, with
 * a fresh WCF client for each access, and Shutdown runs a looked-up command. The constructor fills
 * the inherited icon, name and startup texts from the hotspot theme.
 */
using System;
using System.Drawing;
using Microsoft.Win32;
using Ixledor.Restoration;
using Ixledor.ServiceComms.IxledorNOWServiceClient;

public sealed class HotspotStartupOptions : ApplicationStartupOptions
{
    public HotspotStartupOptions()
    {
        IxledorTheme.Theme theme = new IxledorTheme.HotspotTheme.Theme((string)null);
        applicationIcon = new Icon(theme.AppIcon, new Size(128, 128)).ToBitmap();
        applicationName = theme.NameLong;
        functionalityStartupText = Ixledor.LibTongue.Properties.Resources.HotspotStartupOptions_FunctionalityStartup;
        interfaceStartupText = Ixledor.LibTongue.Properties.Resources.HotspotStartupOptions_UIStartup;
    }

    public override bool StateInterface
    {
        get
        {
            // Reports only whether the value exists; its content is not checked.
            return Ixledor.Library.Registry.ValueExists(RegistryHive.LocalMachine, StringResolver.Lookup(1471059282), GetStartupName());
        }
        set
        {
            if (!value)
            {
                Ixledor.Library.Registry.DeleteValue(RegistryHive.LocalMachine, StringResolver.Lookup(1471059282), GetStartupName());
                return;
            }
            // The stored value is the install directory for the current install kind joined with a
            // looked-up suffix.
            Ixledor.Library.Registry.WriteString(RegistryHive.LocalMachine, StringResolver.Lookup(1471059282), GetStartupName(), Ixledor.Library.Directories.Install(InstallInfo.GetCurrent().GetInstallKind()) + StringResolver.Lookup(1471059230));
        }
    }

    public override FunctionalityMode StateFunctionality
    {
        get
        {
            // Starting at null lets CloseClient skip cleanup when the client constructor itself
            // throws.
            IxledorWCFClient client = null;
            try
            {
                client = new IxledorWCFClient();
                // The service's number is cast straight to the enum with no range check.
                return (FunctionalityMode)client.GetStartupResume();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries the original as its
                // inner exception.
                throw new Exception(StringResolver.Lookup(1471059452), ex);
            }
            finally
            {
                CloseClient(client);
            }
        }
        set
        {
            IxledorWCFClient client = null;
            try
            {
                client = new IxledorWCFClient();
                client.SetStartupResume((uint)value);
            }
            catch (Exception ex)
            {
                throw new Exception(StringResolver.Lookup(1471059452), ex);
            }
            finally
            {
                CloseClient(client);
            }
        }
    }

    public override void Shutdown()
    {
        Ixledor.Library.Commands.ExecuteCommand(StringResolver.Lookup(1471059395), null, 0, false);
    }

    private static string GetStartupName()
    {
        return new IxledorTheme.HotspotTheme.Theme((string)null).NameStartup;
    }

    private static void CloseClient(IxledorWCFClient client)
    {
        if (client == null)
        {
            return;
        }
        try
        {
            // Close throws on a faulted channel; Abort then tears the client down without the
            // graceful shutdown.
            client.Close();
        }
        catch (Exception)
        {
            client.Abort();
        }
    }
}
