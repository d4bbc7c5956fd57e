// Stands in for SimpleJSON (JSONNode, JSONClass, JSONData): the nodes hold Newtonsoft.Json tokens.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal JToken Token;

        internal JSONNode(JToken token)
        {
            Token = token;
        }

        internal static JSONNode Wrap(JToken token)
        {
            if (token == null)
                return null;
            if (token is JObject)
                return new JSONClass((JObject)token);
            // A JSON array is wrapped as JSONData here, so indexing it by key gives null and its
            // Value is its JSON text, while SimpleJSON has a JSONArray class for arrays.
            return new JSONData(token);
        }

        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        public virtual string Value
        {
            get { return Token.Type == JTokenType.Null ? null : Token.ToString(Formatting.None); }
        }

        public override string ToString()
        {
            return Token.ToString(Formatting.None);
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }
    }

    public class JSONClass : JSONNode
    {
        public JSONClass() : base(new JObject())
        {
        }

        internal JSONClass(JObject obj) : base(obj)
        {
        }

        public override JSONNode this[string aKey]
        {
            get { return Wrap(((JObject)Token)[aKey]); }
            set { ((JObject)Token)[aKey] = value == null ? JValue.CreateNull() : value.Token; }
        }
    }

    public class JSONData : JSONNode
    {
        public JSONData(string aData) : base(new JValue(aData))
        {
        }

        internal JSONData(JToken token) : base(token)
        {
        }

        public override string Value
        {
            get { return Token.Type == JTokenType.String ? (string)Token : base.Value; }
        }
    }
}
