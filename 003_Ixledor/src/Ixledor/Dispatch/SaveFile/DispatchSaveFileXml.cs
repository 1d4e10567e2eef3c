using Ixledor.Library.Types;
using static Ixledor.NAT.DispatchControl;

namespace Ixledor.Dispatch.SaveFile
{
    /// <summary>
    /// Stored dispatch settings. The constructor sets the defaults, so any field not assigned
    /// afterwards keeps its value from below.
    /// </summary>
    public class DispatchSaveFileXml
    {
        /// V2.0.0: Collection of saved interaface assignments.
        public SaveableDictionary<GuidMacPair, DispatchConfigState> interfaceAssignments;
        /// V2.0.0: True if the local device is a dispatch test client or single user.
        public bool dispatchLocal;
        /// V2.0.0: True if the local device is a dispatch client.
        public bool dispatchClient;
        /// V2.0.0: True if set in automatic mode.
        public bool dispatchAuto;

        public bool metricLatencyEnabled;
        public bool metricReliabilityEnabled;
        public MetricBandwidthType metricBandwidthType;
        public SelectionMethod selectionMethod;
        public SaveableDictionary<GuidMacPair, double> bandwidthAssignments;
        public bool dnsOverrideEnabled;
        public uint dnsOverrideAddress;
        public string dnsOverrideSelectionMethod;
        public bool secureConnectionGrouping;
        public uint startupResumePolicy;

        /// Default constructor with initial parameters.
        public DispatchSaveFileXml()
        {
            dispatchClient = false;
			dispatchLocal = false;
            dispatchAuto = false;
            metricLatencyEnabled = true;
            metricReliabilityEnabled = true;
            metricBandwidthType = MetricBandwidthType.AVAILABLE;
            selectionMethod = SelectionMethod.RANDOM;
            interfaceAssignments = new SaveableDictionary<GuidMacPair, DispatchConfigState>();
            bandwidthAssignments = new SaveableDictionary<GuidMacPair, double>();
            dnsOverrideEnabled = false;
            dnsOverrideAddress = 134744072; // = 8.8.8.8
            dnsOverrideSelectionMethod = StringDecoder.Decode(1035181772);
            secureConnectionGrouping = true;
            // The meaning of 1 depends on how startupResumePolicy is read elsewhere.
            startupResumePolicy = 1;
        }
    }
}
