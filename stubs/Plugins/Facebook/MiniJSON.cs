// Stands in for the Facebook SDK's copy of MiniJSON (Facebook.MiniJSON.Json.Deserialize): the same parser as
// the MiniJSON stand-in, which hands on to Newtonsoft.Json.
namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return global::MiniJSON.Json.Deserialize(json);
        }
    }
}
