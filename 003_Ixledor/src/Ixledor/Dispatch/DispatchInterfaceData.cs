/*
 * Wraps one network interface's data with two dispatch fields, whether dispatch is active and its
 * config state. The constructor sets defaults, and FromBase copies an existing base record into a
 * new instance.
 */
using System;
using System.Linq;
using CookComputing.XmlRpc;
using Ixledor.NAT;
using Ixledor.NAT.Interfaces;

namespace Ixledor.Dispatch
{
	// hold 1 interface from dispatch
    public class DispatchInterfaceData : InterfaceData
    {

        public DispatchInterfaceData()
        {
            this.DispatchActive = false;
            // New instances start as not active and DEL_NSUPPORTED until a caller sets real
            // values.
            this.DispatchConfigState = DispatchControl.DispatchConfigState.DEL_NSUPPORTED;
        }

        private bool dispatchActive;

        public bool DispatchActive
        {
            get { return dispatchActive; }
            set { dispatchActive = value; }
        }

        private DispatchControl.DispatchConfigState dispatchConfigState;

        public DispatchControl.DispatchConfigState DispatchConfigState
        {
            get { return dispatchConfigState; }
            set { dispatchConfigState = value; }
        }

		//this needs to turn the baseclass into the subclass and add in the extra data
		public static DispatchInterfaceData FromBase(InterfaceData b)
		{
			// Built through the constructor, so the two dispatch fields keep their defaults. Only
			// the twelve fields below are copied, so a field added to InterfaceData must be added
			// here too. A null argument throws on the first read.
			DispatchInterfaceData i = new DispatchInterfaceData();
			i.Name = b.Name;
			i.Guid = b.Guid;
			i.Index = b.Index;
			i.Mac = b.Mac;
			i.GwMac = b.GwMac;
			i.Ip = b.Ip;
			i.IpMask = b.IpMask;
			i.Type = b.Type;
			i.Speed = b.Speed;
			i.hasInternet = b.hasInternet;
			i.State = b.State;
			i.ExtraData = b.ExtraData;
			return i;
		}
    }
}
