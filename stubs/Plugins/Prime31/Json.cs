// Stands in for Prime31's JSON helpers (Prime31.JsonObject, Prime31.Json.decodeObject, the toJson extension):
// the work is handed on to Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Prime31
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    public class Json
    {
        // jsonObject is JSON text or an already decoded object; rootElement, if given, picks one member of it.
        public static T decodeObject<T>(object jsonObject, string rootElement = null) where T : new()
        {
            JToken token = jsonObject is string ? JToken.Parse((string)jsonObject) : JToken.FromObject(jsonObject);
            if (rootElement != null)
                token = token[rootElement];
            return token.ToObject<T>();
        }
    }

    public static class JsonExtensions
    {
        public static string toJson(this IList obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
