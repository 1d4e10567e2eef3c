// Stand-in for the product's Windows service as a plug-in host (the service is not in the
// sources). It loads the service plug-ins (IServerPlugin) with the product's own loader from the
// plug-in folder the tray program uses, serves http://127.0.0.1:9330/ and routes each request by
// the first segment of its path to the comms handler of that name (case ignored): the handlers
// that the plug-in folder's assemblies hold (003's dispatch, DispatchWebServer, FacebookAuth,
// TwitterAuth) and the switchd stand-in (RPC2). When sharing starts and stops it runs the
// start-up and shut-down steps of the shareable plug-ins (011's InterfacePlugin). What the
// plug-ins log goes to the standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Ixledor.Library;
using Ixledor.NAT;
using Ixledor.Plugin;
using Ixledor.Plugin.Comms;

namespace IxledorService
{
	internal sealed class ServerPluginHost : IServerPluginHost
	{
		public const string Prefix = "http://127.0.0.1:9330/";

		public static ServerPluginHost Current;

		private readonly List<ICommsHandler> handlers = new List<ICommsHandler>();
		private readonly List<IShareablePlugin> shareables = new List<IShareablePlugin>();
		private readonly HttpListener listener = new HttpListener();

		/// <summary>
		/// Gives the NAT driver stand-in the adapters (the adapter file's lines: GUID, name, type,
		/// 1 or 0 for internet, then optionally MAC, IP and the gateway's MAC), loads the plug-ins
		/// of the folder (the tray program's, StringLookup 1249669089) and starts serving.
		/// </summary>
		public static void Start(IEnumerable<string[]> adapters)
		{
			Interfaces.SetInterfaceList(adapters.Select((f, i) => new Interfaces.InterfaceData
			{
				Guid = f[0],
				Name = f[1],
				Type = (Interfaces.InterfaceType)Enum.Parse(typeof(Interfaces.InterfaceType), f[2], true),
				hasInternet = f[3] == "1",
				Mac = f.Length > 4 ? f[4] : "00:00:00:00:00:00",
				Ip = f.Length > 5 ? f[5] : string.Empty,
				GwMac = f.Length > 6 ? f[6] : "00:00:00:00:00:00",
				Index = (uint)i + 1,
				State = Interfaces.InterfaceState.Connected,
			}));
			Current = new ServerPluginHost();
			string folder = StringLookup.Get(1249669089);
			AvailablePlugins plugins = PluginLoader.LoadPluginsOfType(Current, folder, typeof(IServerPlugin));
			Current.shareables.AddRange(plugins.Select(p => p.Instance).OfType<IShareablePlugin>());
			Current.handlers.Add(new Switchd());
			Current.handlers.AddRange(HandlersIn(Directories.Plugins(folder)));
			Current.listener.Prefixes.Add(Prefix);
			Current.listener.Start();
			new Thread(Current.Serve) { IsBackground = true, Name = "comms" }.Start();
		}

		/// <summary>A new instance of each public comms handler class in the assemblies of the folder's dlls, which the loader has loaded.</summary>
		private static IEnumerable<ICommsHandler> HandlersIn(string path)
		{
			if (!Directory.Exists(path))
			{
				yield break;
			}
			HashSet<string> names = new HashSet<string>(Directory.GetFiles(path, "*.dll", SearchOption.AllDirectories).Select(f => Path.GetFileNameWithoutExtension(f)));
			foreach (Type type in AppDomain.CurrentDomain.GetAssemblies().Where(a => names.Contains(a.GetName().Name)).SelectMany(a => a.GetExportedTypes())
				.Where(t => t.IsClass && !t.IsAbstract && typeof(ICommsHandler).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
			{
				ICommsHandler handler = null;
				try
				{
					handler = (ICommsHandler)Activator.CreateInstance(type);
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine("Cannot start comms handler " + type.FullName + ": " + ex);
				}
				if (handler != null)
				{
					yield return handler;
				}
			}
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(unused => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			string name = context.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
			ICommsHandler handler = handlers.FirstOrDefault(h => string.Equals(h.Name, name, StringComparison.OrdinalIgnoreCase));
			try
			{
				if (handler == null)
				{
					context.Response.StatusCode = 404;
				}
				else
				{
					handler.HttpRequest(context.Request, context.Response);
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("Comms handler " + name + ": " + ex.Message);
			}
			finally
			{
				try
				{
					context.Response.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Sharing starts: each shareable plug-in hears whether there is internet, then runs its
		/// pre-start-up step with its own adapter (null when it has none); the first that fails
		/// stops the start with its last error. Then each runs its post-start-up step.
		/// </summary>
		public string Startup(bool hasInternet)
		{
			foreach (IShareablePlugin plugin in shareables)
			{
				plugin.OnHasInternet(hasInternet);
				if (!plugin.PreStartup(plugin.GetAdapters().FirstOrDefault()))
				{
					return plugin.GetLastError() ?? "A plug-in could not start";
				}
			}
			shareables.ForEach(p => p.PostStartup(p.GetAdapters().FirstOrDefault()));
			return null;
		}

		/// <summary>Sharing stops: each shareable plug-in runs its pre- and post-shut-down steps.</summary>
		public void Shutdown()
		{
			shareables.ForEach(p => p.PreShutdown(p.GetAdapters().FirstOrDefault()));
			shareables.ForEach(p => p.PostShutdown(p.GetAdapters().FirstOrDefault()));
		}

		public void LogDebug(IPlugin plugin, string str)
		{
			Console.Error.WriteLine(plugin.Name + ": " + str);
		}

		public void LogError(IPlugin plugin, string str)
		{
			Console.Error.WriteLine(plugin.Name + ": " + str);
		}

		public void LogError(IPlugin plugin, string str, Exception ex)
		{
			Console.Error.WriteLine(plugin.Name + ": " + str + ": " + ex);
		}
	}
}
