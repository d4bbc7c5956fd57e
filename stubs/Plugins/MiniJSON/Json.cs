// Stands in for MiniJSON (namespace MiniJSON, Json.Deserialize): parsing is handed on to Newtonsoft.Json,
// and the result has MiniJSON's shapes (Dictionary<string, object>, List<object>, string, long, double, bool, null).
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        // Like MiniJSON: null for null or unparsable text.
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            JToken token;
            try
            {
                token = JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            }
            catch (JsonException)
            {
                return null;
            }
            return ToPlain(token);
        }

        static object ToPlain(JToken token)
        {
            if (token == null)
                return null;
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties())
                        dict[p.Name] = ToPlain(p.Value);
                    return dict;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                        list.Add(ToPlain(item));
                    return list;
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return token.Value<string>();
            }
        }
    }
}
