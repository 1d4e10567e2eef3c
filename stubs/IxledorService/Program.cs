// Stand-in for the product's Windows service "Ixledor", which is not in the sources. It hosts the
// service's WCF contract on this machine (the endpoint is in IxledorService.exe.config) and keeps
// its state in memory. The clients and adapters it reports come from the files named on the
// command line:
//   IxledorService.exe CLIENTS [ADAPTERS]
// CLIENTS: one client a line: MAC, IP, host name, state (CONNECTED, DISCONNECTED, ...), tab-separated;
// then, optionally, its download and upload speeds (kbit/s) and the bytes it downloaded and uploaded.
// ADAPTERS: one adapter a line: GUID, name, type (Wan, WiFi, ...), 1 or 0 for internet, tab-separated;
// then, optionally, its MAC and IP (which the service and the NAT driver stand-in report) and its
// gateway's MAC (for the NAT driver stand-in; xx:xx:xx:xx:xx:xx);
// the eighth field, when there is one, lists the sharing abilities the adapter has (ConfigBand,
// ConfigETH5, ...), comma-separated.
// It is also the plug-in host (ServerPluginHost.cs).
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using Ixledor.ServiceComms.IxledorNOWServiceClient;
using Microsoft.Win32;

namespace IxledorService
{
	internal static class Program
	{
		private static void Main(string[] args)
		{
			string[][] adapters = args.Length > 1 ? File.ReadAllLines(args[1]).Where(l => l.Trim().Length > 0).Select(l => l.Split('\t')).ToArray() : new string[0][];
			WcfService service = new WcfService(
				args.Length > 0 ? File.ReadAllLines(args[0]).Where(l => l.Trim().Length > 0).Select(l => l.Split('\t')) : new string[0][],
				adapters);
			// Registers the service where the programs look for it (008 sets its start mode there).
			Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\Ixledor").Dispose();
			ServiceHost host = new ServiceHost(service);
			host.Description.Behaviors.Add(new OpenFirst());
			host.Open();
			// Of the first requests of several clients that arrive together, Mono's listener loses one
			// (its caller waits until its timeout), as when the tray program's threads and a dialog
			// start at once; one request is made here first.
			using (ChannelFactory<IxledorWCF> factory = new ChannelFactory<IxledorWCF>(new NetTcpBinding(), host.Description.Endpoints[0].Address))
			{
				factory.CreateChannel().GetStatus();
			}
			// The plug-in host side: the service plug-ins and their handlers on http://127.0.0.1:9330/.
			ServerPluginHost.Start(adapters);
			Console.WriteLine("ready");
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Mono opens the single service object on the first request, and of two first requests that
		/// arrive together one is lost (its caller waits until its timeout), as when a client polls
		/// while the service starts; it is opened here, before the host listens.
		/// </summary>
		private sealed class OpenFirst : IServiceBehavior
		{
			public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
			{
				foreach (ChannelDispatcher dispatcher in host.ChannelDispatchers)
				{
					foreach (EndpointDispatcher endpoint in dispatcher.Endpoints)
					{
						if (endpoint.DispatchRuntime.SingletonInstanceContext.State == CommunicationState.Created)
						{
							endpoint.DispatchRuntime.SingletonInstanceContext.Open();
						}
					}
				}
			}

			public void AddBindingParameters(ServiceDescription description, ServiceHostBase host, Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters)
			{
			}

			public void Validate(ServiceDescription description, ServiceHostBase host)
			{
			}
		}
	}
}
