// Stand-in for SimpleJson (a JSON source file the product embedded; no package serves it): the
// calls the programs make, handed on to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJson
{
	/// <summary>A JSON object: names and values in the order they were added.</summary>
	public class JsonObject : Dictionary<string, object>
	{
		public new ICollection<string> Keys
		{
			get { return base.Keys; }
		}
	}

	public static class SimpleJson
	{
		/// <summary>Reads JSON text into a JsonObject, a list or a plain value; false when it isn't JSON.</summary>
		public static bool TryDeserializeObject(string json, out object obj)
		{
			try
			{
				obj = ToSimple(JToken.Parse(json));
				return true;
			}
			catch (JsonException)
			{
				obj = null;
				return false;
			}
		}

		public static string SerializeObject(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		private static object ToSimple(JToken token)
		{
			if (token is JObject jObject)
			{
				JsonObject result = new JsonObject();
				foreach (JProperty property in jObject.Properties())
				{
					result[property.Name] = ToSimple(property.Value);
				}
				return result;
			}
			if (token is JArray jArray)
			{
				List<object> list = new List<object>();
				foreach (JToken item in jArray)
				{
					list.Add(ToSimple(item));
				}
				return list;
			}
			return ((JValue)token).Value;
		}
	}
}
