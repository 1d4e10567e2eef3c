// Stand-in for the CookComputing.XmlRpc library (no XML-RPC package is served), written from its
// callers: the XML-RPC wire format for the types their contracts carry. int, short, byte and enums
// go as <i4>; uint, long and ulong as <i8> (decimal digits); bool as <boolean> 1/0; string;
// double, float and decimal as <double>; arrays as <array>; XmlRpcStruct and other dictionaries,
// and classes or structs by their public fields and public get/set properties (null members
// left out), as <struct>; a null value as <nil/>. A void method replies with an empty string.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
    internal static class XmlRpcSerializer
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static byte[] Call(string method, object[] args)
        {
            return Write(w =>
            {
                w.WriteStartElement("methodCall");
                w.WriteElementString("methodName", method);
                WriteParams(w, args);
                w.WriteEndElement();
            });
        }

        public static byte[] Response(object value)
        {
            return Write(w =>
            {
                w.WriteStartElement("methodResponse");
                WriteParams(w, new[] { value });
                w.WriteEndElement();
            });
        }

        public static byte[] Fault(int code, string message)
        {
            return Write(w =>
            {
                w.WriteStartElement("methodResponse");
                w.WriteStartElement("fault");
                WriteValue(w, new XmlRpcStruct { { "faultCode", code }, { "faultString", message ?? "" } });
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        public static XmlElement Load(Stream stream)
        {
            var doc = new XmlDocument();
            doc.Load(stream);
            return doc.DocumentElement;
        }

        /// <summary>The &lt;value&gt; elements of a methodCall's or methodResponse's params.</summary>
        public static List<XmlElement> Params(XmlElement root)
        {
            XmlElement ps = root["params"];
            return ps == null ? new List<XmlElement>()
                : ps.ChildNodes.OfType<XmlElement>().Select(p => p["value"]).ToList();
        }

        /// <summary>Reads a methodResponse as the given return type; a fault is thrown.</summary>
        public static object ReadResponse(Stream stream, Type type)
        {
            XmlElement root = Load(stream);
            XmlElement fault = root["fault"];
            if (fault != null)
            {
                var f = (XmlRpcStruct)ReadValue(fault["value"], typeof(XmlRpcStruct));
                throw new Exception("XML-RPC fault " + f["faultCode"] + ": " + f["faultString"]);
            }
            return type == typeof(void) ? null : ReadValue(Params(root)[0], type);
        }

        /// <summary>Reads a &lt;value&gt; as the given type; object (or null) takes the wire type.</summary>
        public static object ReadValue(XmlElement value, Type type)
        {
            XmlElement e = value.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            string kind = e == null ? "string" : e.Name;
            string text = e == null ? value.InnerText : e.InnerText;
            if (type == null || type == typeof(object))
                type = kind == "i4" || kind == "int" ? typeof(int) : kind == "i8" ? typeof(long)
                    : kind == "boolean" ? typeof(bool) : kind == "double" ? typeof(double)
                    : kind == "array" ? typeof(object[]) : kind == "struct" ? typeof(XmlRpcStruct) : typeof(string);
            switch (kind)
            {
                case "nil":
                    return null;
                case "array":
                    Type itemType = type.IsArray ? type.GetElementType() : typeof(object);
                    XmlElement data = e["data"];
                    List<XmlElement> items = data == null ? new List<XmlElement>()
                        : data.ChildNodes.OfType<XmlElement>().ToList();
                    Array array = Array.CreateInstance(itemType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(ReadValue(items[i], itemType), i);
                    return array;
                case "struct":
                    object result = Activator.CreateInstance(type);
                    foreach (XmlElement member in e.ChildNodes.OfType<XmlElement>())
                    {
                        string name = member["name"].InnerText;
                        if (result is IDictionary dictionary)
                            dictionary[name] = ReadValue(member["value"], null);
                        else
                        {
                            MemberInfo m = Members(type).FirstOrDefault(x => x.Name == name);
                            if (m is FieldInfo field)
                                field.SetValue(result, ReadValue(member["value"], field.FieldType));
                            else if (m is PropertyInfo property)
                                property.SetValue(result, ReadValue(member["value"], property.PropertyType), null);
                        }
                    }
                    return result;
            }
            if (type == typeof(string))
                return text;
            text = text.Trim();
            if (type == typeof(bool))
                return text == "1";
            if (type.IsEnum)
                return Enum.ToObject(type, long.Parse(text, Inv));
            return Convert.ChangeType(text, type, Inv);
        }

        private static byte[] Write(Action<XmlWriter> body)
        {
            var stream = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartDocument();
                body(w);
            }
            return stream.ToArray();
        }

        private static void WriteParams(XmlWriter w, object[] values)
        {
            w.WriteStartElement("params");
            foreach (object value in values ?? new object[0])
            {
                w.WriteStartElement("param");
                WriteValue(w, value);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static void WriteValue(XmlWriter w, object v)
        {
            w.WriteStartElement("value");
            if (v == null)
            {
                w.WriteStartElement("nil");
                w.WriteEndElement();
            }
            else if (v is string s)
                w.WriteElementString("string", s);
            else if (v is bool b)
                w.WriteElementString("boolean", b ? "1" : "0");
            else if (v is Enum || v is int || v is short || v is ushort || v is byte || v is sbyte)
                w.WriteElementString("i4", Convert.ToInt32(v, Inv).ToString(Inv));
            else if (v is uint || v is long || v is ulong)
                w.WriteElementString("i8", Convert.ToString(v, Inv));
            else if (v is double || v is float || v is decimal)
                w.WriteElementString("double", Convert.ToDouble(v, Inv).ToString("R", Inv));
            else if (v is Array array)
            {
                w.WriteStartElement("array");
                w.WriteStartElement("data");
                foreach (object item in array)
                    WriteValue(w, item);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            else if (v is IDictionary dictionary)
                WriteStruct(w, dictionary.Cast<DictionaryEntry>().Select(d => new KeyValuePair<string, object>(d.Key.ToString(), d.Value)));
            else if (v.GetType().Namespace != "System")
                WriteStruct(w, Members(v.GetType()).Select(m => new KeyValuePair<string, object>(m.Name,
                    m is FieldInfo field ? field.GetValue(v) : ((PropertyInfo)m).GetValue(v, null))));
            else
                throw new NotSupportedException("XML-RPC does not carry " + v.GetType());
            w.WriteEndElement();
        }

        private static void WriteStruct(XmlWriter w, IEnumerable<KeyValuePair<string, object>> members)
        {
            w.WriteStartElement("struct");
            foreach (KeyValuePair<string, object> member in members.Where(m => m.Value != null))
            {
                w.WriteStartElement("member");
                w.WriteElementString("name", member.Key);
                WriteValue(w, member.Value);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        /// <summary>Public fields and public get/set properties, the struct members of a type.</summary>
        private static IEnumerable<MemberInfo> Members(Type type)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>()
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0));
        }
    }
}
