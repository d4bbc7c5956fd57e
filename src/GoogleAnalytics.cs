using UnityEngine;
using System.Collections;

/// <summary>
/// A single analytics object that persists across scene loads. Each Log method builds one
/// Measurement Protocol GET request and sends it without waiting for a reply.
/// </summary>
public class GoogleAnalytics : MonoBehaviour
{
	public string propertyID;
    public static GoogleAnalytics instance;
    
    
    private string bundleID;
    private string appName;
    private string appVersion;
    private string screenRes;
    private string clientID;

    
    private Hashtable requestParams = new Hashtable();

    
    void Awake()
    {
        // A second copy, for example from reloading the scene that holds it, destroys itself. This
        // keeps the first instance and its settings.
        if (instance)
            DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }
	
	void Start()
	{
		// Values set in Start override anything assigned in the inspector. A Log call made before
		// Start runs sends empty fields.
		propertyID = "UA-XXXXXXXX-X";
		bundleID = "com.lorletix.GuardianOfDragon";
		appName = "巨龍守護者";
        appVersion = GlobalFunction.GetClientVer();
		screenRes = Screen.width.ToString() + "x" + Screen.height.ToString();
		clientID = Main.SystemFile.Account;
	}

    void initPArams()
    {
        // Every Log method calls this first. It resets the shared table, so keys from an earlier
        // hit never leak into the next one. Hashtable.Add throws on a duplicate key, so a hit must
        // not add a key that appears here.
        requestParams.Clear();
        requestParams.Add("v", 1);

        requestParams.Add("ul", GlobalFunction.GetClientLanguage());
        requestParams.Add("an", WWW.EscapeURL(appName));
        requestParams.Add("tid", WWW.EscapeURL(propertyID));
        requestParams.Add("aid", WWW.EscapeURL(bundleID));
        requestParams.Add("cid", WWW.EscapeURL(clientID));
        requestParams.Add("av", WWW.EscapeURL(appVersion));
        // A queue time of 2500 ms is sent with every hit.
        requestParams.Add("qt", 2500);

        requestParams.Add("sr", screenRes);

        requestParams.Add("aiid", GlobalFunction.GetInstaller());
       
    }

    public void LogFTPDownloadTime(int time)
    {
        initPArams();
        requestParams.Add("t", "timing");
        requestParams.Add("utc", "Ftp");
        requestParams.Add("utv", "Download");
        requestParams.Add("utt", time);
        requestParams.Add("utl", "Http");
        ArrayList parameters = new ArrayList();
        // Hashtable order is not defined, so parameters can appear in any order. Values are
        // written as they are. Only the fields escaped above are URL-encoded.
        foreach(string key in requestParams.Keys)
        {
            parameters.Add(key + "=" + requestParams[key]);
        }

        // cache buster
        string utmString = string.Format("z={0}", Random.Range(1000000000, 2000000000));
        parameters.Add(utmString);

        // finish the google analytics request
        string dataToSend = "https://ssl.google-analytics.com/collect?" + string.Join("&", (string[])parameters.ToArray(typeof(string)));

        //send the data to the google analytics server
        WWW req = new WWW(dataToSend);
    }

    public void LogScreen(string title)
    {
        // The title is escaped here, so it must be passed in raw. Escaping it twice would
        // double-encode it.
        title = WWW.EscapeURL(title);
        
        initPArams();

        // tell google what we are recording
        requestParams.Add("t", "appview");

        // the content description
        requestParams.Add("cd", title);

        // assemble all the variables
        ArrayList parameters = new ArrayList();
        foreach(string key in requestParams.Keys)
        {
            parameters.Add(key + "=" + requestParams[key]);
        }

        // cache buster
        string utmString = string.Format("z={0}", Random.Range(1000000000, 2000000000));
        parameters.Add(utmString);

        // finish the google analytics request
        string dataToSend = "https://ssl.google-analytics.com/collect?" + string.Join("&", (string[])parameters.ToArray(typeof(string)));

        //send the data to the google analytics server
        WWW req = new WWW(dataToSend);
    }
    // event tracking (used for analytics, ads, etc)
    // http://code.google.com/intl/fr-FR/apis/analytics/docs/tracking/eventTrackerGuide.html
    public void LogEvent(string title, string category, string action, string label, int value, Hashtable dim = null)
    {
        title = WWW.EscapeURL(title);
        category = WWW.EscapeURL(category);
        action = WWW.EscapeURL(action);
        label = WWW.EscapeURL(label);
        initPArams();

        // tell google what we are recording
        requestParams.Add("t", "event");

        // detailed description of event to track
        requestParams.Add("cd", title);

        // category and action are required
        requestParams.Add("ec", category); // 与此互动对象相对应的类别（例如，“视频”）。此值不可为空。
        requestParams.Add("ea", action);   // 所执行的互动类型（例如，“播放”）。此值不可为空。

        // label and value are optional additional details
        requestParams.Add("el", label);    // 与事件相关的字符串（例如，“夏季目录”）。
        requestParams.Add("ev", value);    // 与该事件关联的非负整数（例如，“42”）。

        // 自訂參數
        if (dim != null)
        {
            foreach(string key in dim.Keys)
            {
                // Custom keys go into the same table. A key that matches a base or event key, such
                // as "cd", throws ArgumentException and the hit is not sent.
                requestParams.Add(key, WWW.EscapeURL(System.Convert.ToString(dim[key])));
            }
        }

        // assemble all the variables
        ArrayList parameters = new ArrayList();
        foreach(string key in requestParams.Keys)
        {
            parameters.Add(key + "=" + requestParams[key]);
        }

        // cache buster
        string utmString = string.Format("z={0}", Random.Range(1000000000, 2000000000));
        parameters.Add(utmString);

        // finish the google analytics request
        string dataToSend = "https://ssl.google-analytics.com/collect?" + string.Join("&", (string[])parameters.ToArray(typeof(string)));

        //send the data to the google analytics server
        WWW req = new WWW(dataToSend);
    }
    
    // tell google about exceptions in the game
    public void LogException(string desc, bool isFatal)
    {
        initPArams();

        // tell google what we are recording
        requestParams.Add("t", "exception");

        // detailed description of the event
        requestParams.Add("exd", WWW.EscapeURL(desc));

        // tell google if it crashed us or not
        requestParams.Add("exf", isFatal ? 1 : 0);

        // assemble all the variables
        ArrayList parameters = new ArrayList();
        foreach(string key in requestParams.Keys)
        {
            parameters.Add(key + "=" + requestParams[key]);
        }

        // cache buster
        string utmString = string.Format("z={0}", Random.Range(1000000000, 2000000000));
        parameters.Add(utmString);

        // finish the google analytics request
        string dataToSend = "https://ssl.google-analytics.com/collect?" + string.Join("&", (string[])parameters.ToArray(typeof(string)));
        //send the data to the google analytics server
        WWW req = new WWW(dataToSend);
    }

    // sale tracking (serious games only)
    // http://code.google.com/intl/fr-FR/apis/analytics/docs/tracking/gaTrackingTransactions.html
    public void LogItem(string category, string itemName, string sku, int quant, int price)
    {
        System.DateTime startDate = new System.DateTime(1970, 1, 1);
        // The timestamp is UTC+8 in milliseconds since 1970. It is appended to 20 GUID hex
        // characters to build the transaction ID.
        System.DateTime endDate = System.DateTime.UtcNow.AddHours(8f);
        string result = System.Convert.ToInt64(endDate.Subtract(startDate).TotalMilliseconds).ToString();

        
        string intUID = System.Guid.NewGuid().ToString().Replace("-", string.Empty).Substring(0, 20) + result;
        // The transaction hit goes out first and shares the ID with the item hit that follows.
        // LogItem then resets the parameter table with its own initPArams call.
        Logtrans(intUID, quant, price);

        initPArams();

        // tell google what we are recording
        requestParams.Add("t", "item");
        //交易單號
        requestParams.Add("ti", intUID);
        
        // name of item purchased
        requestParams.Add("in", WWW.EscapeURL(itemName));
        
        // item price
        float unitePrice = (float)price / (float)quant;
        requestParams.Add("ip", unitePrice);
        
        // number of items purchased
        requestParams.Add("iq", quant);

        // sku code of the item
        requestParams.Add("ic", WWW.EscapeURL(sku));

        // category of the item
        requestParams.Add("iv", WWW.EscapeURL(category));

        // currency code (TWD)
        requestParams.Add("cu", "TWD");

        // assemble all the variables
        ArrayList parameters = new ArrayList();
        foreach(string key in requestParams.Keys)
        {
            parameters.Add(key + "=" + requestParams[key]);
        }

        // cache buster
        string utmString = string.Format("z={0}", Random.Range(1000000000, 2000000000));
        parameters.Add(utmString);

        // finish the google analytics request
        string dataToSend = "https://ssl.google-analytics.com/collect?" + string.Join("&", (string[])parameters.ToArray(typeof(string)));

        //send the data to the google analytics server
        WWW req = new WWW(dataToSend);
    }
    
    // 交易資訊
    public void Logtrans(string UID,int quant, int price)
    {
        initPArams();

        // tell google what we are recording
        requestParams.Add("t", "transaction");
        // 交易單號
        requestParams.Add("ti", UID);
        //交易來源
        requestParams.Add("ta", "GOD");
        // 總轉換價值(稅金加送貨價)。 
        requestParams.Add("tr", price);   
        // 交易運費。
        requestParams.Add("ts", 0);
        // 交易註冊稅。
        requestParams.Add("tt", 0);
        // 交易使用的貨幣代號
        requestParams.Add("cu", "TWD");

        // assemble all the variables
        ArrayList parameters = new ArrayList();
        foreach(string key in requestParams.Keys)
        {
            parameters.Add(key + "=" + requestParams[key]);
        }

        // cache buster
        string utmString = string.Format("z={0}", Random.Range(1000000000, 2000000000));
        parameters.Add(utmString);

        // finish the google analytics request
        string dataToSend = "https://ssl.google-analytics.com/collect?" + string.Join("&", (string[])parameters.ToArray(typeof(string)));

        //send the data to the google analytics server
        WWW req = new WWW(dataToSend);
    }
}
