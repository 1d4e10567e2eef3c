using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Ixledor.Dispatch.SaveFile;
using Ixledor.Library;
using Ixledor.NAT;
using log4net;

namespace Ixledor.Dispatch
{
    /// <summary>
    /// Dispatch's settings file (DispatchSaveFileXml) in the product's settings folder. The
    /// setters of DispatchCalls save what the driver holds; a new DispatchCalls loads the file
    /// back into the driver, or the file's defaults when there is none. The settings of a licence
    /// feature come back only while that feature is allowed, as their setters check.
    /// </summary>
    internal static class SettingsStore
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SettingsStore));
        private static readonly object sync = new object();

        internal static string FilePath
        {
            get { return Directories.Settings(BuildInfo.ProductName) + "Dispatch.xml"; }
        }

        public static void SaveSettings()
        {
            try
            {
                DispatchSaveFileXml file = new DispatchSaveFileXml
                {
                    dispatchLocal = DispatchControl.ShouldDispatchLocal(),
                    dispatchClient = DispatchControl.ShouldDispatchClient(),
                    dispatchAuto = DispatchControl.ShouldDispatchAuto(),
                    metricLatencyEnabled = DispatchControl.GetMetricLatencyEnabled(),
                    metricReliabilityEnabled = DispatchControl.GetMetricReliabilityEnabled(),
                    metricBandwidthType = DispatchControl.GetMetricBandwidthType(),
                    selectionMethod = DispatchControl.GetMetricSelectionMethod(),
                    dnsOverrideEnabled = DispatchControl.GetDnsServerOverride(),
                    dnsOverrideAddress = (uint)DispatchControl.GetDnsServerAddress(),
                    dnsOverrideSelectionMethod = DispatchControl.GetDnsServerOverrideSelectionMethodString(),
                    secureConnectionGrouping = DispatchControl.GetSecureConnectionGrouping(),
                    startupResumePolicy = DispatchControl.GetStartupResume(),
                };
                foreach (DispatchControl.InterfaceConfigRetData state in DispatchControl.GetConfiguredInterfaces())
                {
                    file.interfaceAssignments[new GuidMacPair { InterfaceGuid = state.guid, GwMac = state.gwMac }] = state.state;
                }
                foreach (DispatchControl.InterfaceBwRetData bandwidth in DispatchControl.GetConfiguredBandwidthInterfaces())
                {
                    file.bandwidthAssignments[new GuidMacPair { InterfaceGuid = bandwidth.guid, GwMac = bandwidth.gwMac }] = bandwidth.bandwidth;
                }
                lock (sync)
                {
                    Directory.CreateDirectory(Directories.Settings(BuildInfo.ProductName));
                    using (StreamWriter writer = new StreamWriter(FilePath))
                    {
                        new XmlSerializer(typeof(DispatchSaveFileXml)).Serialize(writer, file);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Cannot save the dispatch settings", e);
            }
        }

        public static void LoadSettings(DispatchCalls calls)
        {
            DispatchSaveFileXml saved = new DispatchSaveFileXml(), defaults = new DispatchSaveFileXml();
            try
            {
                lock (sync)
                {
                    if (File.Exists(FilePath))
                    {
                        using (StreamReader reader = new StreamReader(FilePath))
                        {
                            saved = (DispatchSaveFileXml)new XmlSerializer(typeof(DispatchSaveFileXml)).Deserialize(reader);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Cannot read the dispatch settings", e);
            }
            // The feature numbers are those the setters of DispatchCalls check.
            Func<int, DispatchSaveFileXml> allowed = feature => calls.LicenseAllow(feature) ? saved : defaults;
            Set(allowed(2).dispatchLocal, DispatchControl.EnableLocalAggregation, DispatchControl.DisableLocalAggregation);
            Set(allowed(3).dispatchClient, DispatchControl.EnableClientAggregation, DispatchControl.DisableClientAggregation);
            Set(allowed(4).dispatchAuto, DispatchControl.EnableAutoAggregation, DispatchControl.DisableAutoAggregation);
            DispatchControl.ClearDispatchInterfaceStates();
            foreach (KeyValuePair<GuidMacPair, DispatchControl.DispatchConfigState> state in allowed(5).interfaceAssignments)
            {
                DispatchControl.SetDispatchInterfaceState(state.Key.InterfaceGuid, Mac(state.Key.GwMac), state.Value);
            }
            DispatchControl.SetMetricLatencyEnabled(allowed(8).metricLatencyEnabled);
            DispatchControl.SetMetricReliabilityEnabled(allowed(8).metricReliabilityEnabled);
            DispatchControl.SetMetricBandwidthType(allowed(8).metricBandwidthType);
            DispatchControl.SetMetricSelectionMethod(allowed(8).selectionMethod);
            foreach (KeyValuePair<GuidMacPair, double> bandwidth in allowed(10).bandwidthAssignments)
            {
                DispatchControl.SetBandwidthMetric(bandwidth.Key.InterfaceGuid, Mac(bandwidth.Key.GwMac), (int)bandwidth.Value);
            }
            DispatchControl.SetDnsServerOverride(allowed(9).dnsOverrideEnabled);
            DispatchControl.SetDnsServerAddress(allowed(9).dnsOverrideAddress);
            DispatchControl.SetDnsServerOverrideSelectionMethod(allowed(9).dnsOverrideSelectionMethod);
            DispatchControl.SetSecureConnectionGrouping(saved.secureConnectionGrouping);
            DispatchControl.SetStartupResume(saved.startupResumePolicy);
        }

        private static void Set(bool on, Action enable, Action disable)
        {
            (on ? enable : disable)();
        }

        private static byte[] Mac(string gwMac)
        {
            string[] parts = gwMac.Split(':');
            byte[] mac = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                mac[i] = byte.Parse(parts[i], NumberStyles.AllowHexSpecifier);
            }
            return mac;
        }
    }
}
