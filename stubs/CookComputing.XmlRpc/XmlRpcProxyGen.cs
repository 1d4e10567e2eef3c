// Stand-in for the CookComputing.XmlRpc library (no XML-RPC package is served), written from its
// callers: XmlRpcProxyGen.Create<T>() makes a client for a contract interface whose methods carry
// [XmlRpcMethod("name")]. Each call POSTs a methodCall to Url over HTTP, waits at most Timeout
// milliseconds and returns the methodResponse's value as the method's return type; a fault is
// thrown. The proxy can be cast to IXmlRpcProxy even where T does not extend it.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace CookComputing.XmlRpc
{
    public static class XmlRpcProxyGen
    {
        public static T Create<T>()
        {
            return (T)new XmlRpcClientProxy(typeof(T)).GetTransparentProxy();
        }
    }

    internal class XmlRpcClientProxy : RealProxy, IRemotingTypeInfo, IXmlRpcProxy
    {
        private readonly Type contract;

        public XmlRpcClientProxy(Type contract) : base(contract)
        {
            this.contract = contract;
        }

        public string Url { get; set; }

        public int Timeout { get; set; } = 100000;

        public string TypeName
        {
            get { return contract.FullName; }
            set { }
        }

        public bool CanCastTo(Type type, object o)
        {
            return type.IsAssignableFrom(contract) || type == typeof(IXmlRpcProxy);
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var method = (MethodInfo)call.MethodBase;
            try
            {
                object result = method.DeclaringType == typeof(IXmlRpcProxy) || method.DeclaringType == typeof(object)
                    ? method.Invoke(this, call.Args)
                    : Send(method, call.Args);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (Exception e)
            {
                return new ReturnMessage(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, call);
            }
        }

        private object Send(MethodInfo method, object[] args)
        {
            var attribute = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));
            byte[] body = XmlRpcSerializer.Call(attribute == null ? method.Name : attribute.Method, args);
            var request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "text/xml";
            request.ContentLength = body.Length;
            request.Timeout = Timeout;
            request.ReadWriteTimeout = Timeout;
            using (Stream stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
                return XmlRpcSerializer.ReadResponse(stream, method.ReturnType);
        }
    }
}
