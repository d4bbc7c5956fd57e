// Stands in for the signed-in account behind the sign-in SDK stand-ins (Facebook, Kakao, Twitter): one local
// user and a few friends, read from LocalUser.json beside this file (embedded in the Plugins assembly).
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal static class LocalAccount
{
    static JObject data;

    internal static JObject Data
    {
        get
        {
            if (data == null)
            {
                using (Stream stream = typeof(LocalAccount).Assembly.GetManifestResourceStream("Facebook.LocalUser.json"))
                using (JsonTextReader reader = new JsonTextReader(new StreamReader(stream)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    data = JObject.Load(reader);
                }
            }
            return data;
        }
    }

    internal static JObject Me
    {
        get { return (JObject)Data["me"]; }
    }

    internal static JArray Friends
    {
        get { return (JArray)Data["friends"]; }
    }
}
