/*
 * Holds the game's social and support settings as static fields and can replace them from an
 * encrypted gameset.info file. The instance properties marked JsonProperty read and write the
 * static fields directly, so when Json.NET deserializes a GameSet object it overwrites the
 * statics. If the file is missing, the built-in values stay in use.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.IO;
using LanmeLor.Memory;



/// <summary>
/// OptIn makes Json.NET look only at members marked JsonProperty, so only the proxied values come
/// from the file; the key is never read from it.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class GameSet {
	/// <summary>
	/// Key passed to EngineTools.DecryptDES when the settings file is loaded.
	/// </summary>
	public static string key = "<DES_KEY>";

	public static string FB_AppId = "<FACEBOOK_APP_ID>";

	public static string FB_INVITE_OBJECTID = "<FACEBOOK_INVITE_OBJECT_ID>";

	public static string Twitter_Consumer_key = "<TWITTER_CONSUMER_KEY>";

	public static string Twitter_Consumer_secret = "<TWITTER_CONSUMER_SECRET>";

	public static string OPTION_OFFICIAL_EMAIL = "support@game.example";

	public static string OPTION_WIKI_URL = "http://guide.game.example/guide/index.htm";

	public static string FB_OFFICIALSITE_LINK = "http://guide.game.example/";

	public static string FB_PICURL = "http://files.game.example/pic/pic01.png";

	public static string TWITTER_OFFICIALSITE_LINK = "twitter.com/ExampleGame";

	public static string KAKAO_TEMPLATE_ID_INVITE = string.Empty; 

	public static string KAKAO_TEMPLATE_ID_GIFT = string.Empty;

	[JsonProperty]
	public string _FB_AppId {
		get { return FB_AppId; }
		set { FB_AppId = value; }
	}


	[JsonProperty]
	public string _FB_INVITE_OBJECTID {
		get { return FB_INVITE_OBJECTID; }
		set { FB_INVITE_OBJECTID = value; }
	}


	[JsonProperty]
	public string _Twitter_Consumer_key {
		get { return Twitter_Consumer_key; }
		set { Twitter_Consumer_key = value; }
	}


	[JsonProperty]
	public string _Twitter_Consumer_secret {
		get { return Twitter_Consumer_secret; }
		set { Twitter_Consumer_secret = value; }
	}


	[JsonProperty]
	public string _OPTION_OFFICIAL_EMAIL {
		get { return OPTION_OFFICIAL_EMAIL; }
		set { OPTION_OFFICIAL_EMAIL = value; }
	}


	[JsonProperty]
	public string _OPTION_WIKI_URL {
		get { return OPTION_WIKI_URL; }
		set { OPTION_WIKI_URL = value; }
	}


	[JsonProperty]
	public string _FB_OFFICIALSITE_LINK {
		get { return FB_OFFICIALSITE_LINK; }
		set { FB_OFFICIALSITE_LINK = value; }
	}


	[JsonProperty]
	public string _FB_PICURL {
		get { return FB_PICURL; }
		set { FB_PICURL = value; }
	}


	[JsonProperty]
	public string _TWITTER_OFFICIALSITE_LINK {
		get { return TWITTER_OFFICIALSITE_LINK; }
		set { TWITTER_OFFICIALSITE_LINK = value; }
	}

	[JsonProperty]
	public string _KAKAO_TEMPLATE_ID_INVITE {
		get { return KAKAO_TEMPLATE_ID_INVITE; }
		set { KAKAO_TEMPLATE_ID_INVITE = value; }
	}

	[JsonProperty]
	public string _KAKAO_TEMPLATE_ID_GIFT {
		get { return KAKAO_TEMPLATE_ID_GIFT; }
		set { KAKAO_TEMPLATE_ID_GIFT = value; }
	}

	public static void LoadGameSetFile()
	{
		//path
		string p = Path.Combine(GlobalFunction.GetLoadFolder(), "gameset.info");
		//read
		if(!File.Exists (p))
			return;
		StreamReader sr = new StreamReader(p);
		string txt = sr.ReadToEnd();
		//decrypt
		txt = EngineTools.DecryptDES(txt, GameSet.key);
		sr.Close();
		//deserializeobject
		JsonConvert.DeserializeObject<GameSet>(txt);
		Debug.Log("gameset.info loaded");
	}
}
