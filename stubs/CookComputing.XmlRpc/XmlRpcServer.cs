// Stand-in for the CookComputing.XmlRpc library (no XML-RPC package is served), written from its
// callers: the server side of 003's DispatchCalls, whose contract methods carry
// [XmlRpcMethod("name")] on the interfaces it implements. One call reads a methodCall, invokes
// the matching method of the target and writes the methodResponse, or a fault: -32700 the request
// is not XML-RPC, -32601 no such method, -32602 wrong or unreadable parameters, -32500 the method
// threw (its message is the faultString).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace CookComputing.XmlRpc
{
    public static class XmlRpcServer
    {
        /// <summary>
        /// Answers the methodCall read from request by calling the method of target (its own or
        /// one of its interfaces') whose XmlRpcMethod name matches, and writes the reply to response.
        /// </summary>
        public static void Invoke(object target, Stream request, Stream response)
        {
            byte[] reply;
            int code = -32700;
            try
            {
                XmlElement call = XmlRpcSerializer.Load(request);
                string name = call["methodName"].InnerText.Trim();
                code = -32601;
                MethodInfo method = FindMethod(target.GetType(), name)
                    ?? throw new MissingMethodException("no XML-RPC method " + name);
                code = -32602;
                ParameterInfo[] parameters = method.GetParameters();
                List<XmlElement> values = XmlRpcSerializer.Params(call);
                if (values.Count != parameters.Length)
                    throw new ArgumentException(name + " takes " + parameters.Length + " parameters, not " + values.Count);
                object[] args = parameters.Select((p, i) => XmlRpcSerializer.ReadValue(values[i], p.ParameterType)).ToArray();
                code = -32500;
                object result = method.Invoke(target, args);
                reply = XmlRpcSerializer.Response(method.ReturnType == typeof(void) ? "" : result);
            }
            catch (Exception e)
            {
                reply = XmlRpcSerializer.Fault(code, (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
            response.Write(reply, 0, reply.Length);
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            return type.GetMethods().Concat(type.GetInterfaces().SelectMany(i => i.GetMethods()))
                .FirstOrDefault(m => (Attribute.GetCustomAttribute(m, typeof(XmlRpcMethodAttribute)) as XmlRpcMethodAttribute)?.Method == name);
        }
    }
}
