/*
 * Collects Unity log messages and appends them, optionally DES-encrypted, to a file under the
 * persistent data path; computes MD5 hex digests of strings and files; and starts Android SDK and
 * store-plugin purchase flows. LogManage queues entries from the Unity log callback and writes
 * them a frame later in Update; on startup it trims its file once it grows past 10 MiB. Md5Mgr
 * hashes strings, single files or concatenated file lists, and every result is 32 lowercase hex
 * digits plus a trailing "a". The two AbstractCashFlow subclasses relay store events by name to
 * linked listeners. They post receipts to a web service and turn its reply into a PrivoZoPurchase
 * with a currency and a success or fail state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using LanmeLor.Memory;
using Json = MiniJSON.Json;
using Prime31;
using static PrivoZoAPI;
using UnityEngine;

/// <summary>
/// Component found or created on demand through Instance; the static setters configure that one
/// object, and Start must run before anything is captured.
/// </summary>
public class LogManage : MonoBehaviour
{
    /// <summary>
    /// One captured Unity log entry, held until Update writes it out.
    /// </summary>
    private class Log
    {
        public LogType logType;

        public string condition;

        public string stacktrace;
    }

    private const string KEY = "YOUR_LOG_KEY";

    private const string FILENAME = "game.log";

    private static LogManage _Instance;

    /// <summary>
    /// Optional listeners that get every log entry as it arrives, before it is queued for the file.
    /// </summary>
    private event Application.LogCallback ExtraLog;

    /// <summary>
    /// Queue filled by HandleLog and drained by Update, so file I/O happens in the frame loop
    /// rather than inside the log callback.
    /// </summary>
    private List<Log> logs = new List<Log>();

    private string filename = string.Empty;

    private string key = string.Empty;

    /// <summary>
    /// Reuses a LogManage already in the scene if one exists, otherwise adds one to a new
    /// GameObject, so the first static call always has an instance to configure.
    /// </summary>
    private static LogManage Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = (UnityEngine.Object.FindObjectOfType(typeof(LogManage)) as LogManage);
                if (_Instance == null)
                {
                    GameObject gameObject = new GameObject("LogManage");
                    _Instance = gameObject.AddComponent<LogManage>();
                }
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Call this in the same frame the instance is first created, before its Start runs; otherwise
    /// the file-size trim in Start sees the default empty filename and is skipped, though later
    /// writes still use the name set here.
    /// </summary>
    public static void Init(Application.LogCallback callBack = null, string filename = "game.log", string encodekey = "YOUR_LOG_KEY")
    {
        LogManage.SetExtraLog(callBack);
        LogManage.SetEncodeKey(encodekey);
        LogManage.SetFileName(filename);
    }

    /// <summary>
    /// Uses += so repeated calls add callbacks rather than replace them; a null callBack adds
    /// nothing.
    /// </summary>
    public static void SetExtraLog(Application.LogCallback callBack)
    {
        LogManage.Instance.ExtraLog += callBack;
    }

    public static void SetEncodeKey(string encodekey)
    {
        LogManage.Instance.key = encodekey;
    }

    public static void SetFileName(string fileName)
    {
        LogManage.Instance.filename = fileName;
    }

    /// <summary>
    /// Overload with no paths that only logs a message and reads or writes no file.
    /// </summary>
    public static void Decode_Log()
    {
        Debug.Log("Not In UNITY_EDITOR, Decode Net.log Fail!");
    }

    /// <summary>
    /// Reverses WriteLogToFile line by line: each stored line was encrypted on its own, so each is
    /// decrypted on its own with the same key. An empty key returns at once without touching either
    /// file.
    /// </summary>
    public static void Decode_Log(string sourceFile, string outputFile)
    {
        if (string.IsNullOrEmpty(LogManage.Instance.key))
        {
            return;
        }
        string[] array = File.ReadAllLines(sourceFile, Encoding.UTF8);
        string[] array2 = new string[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array2[i] = EngineTools.DecryptDES(array[i], LogManage.Instance.key);
        }
        // WriteAllLines creates or overwrites the output anyway, so this pre-creation only affects
        // a file that is missing.
        if (!File.Exists(outputFile))
        {
            StreamWriter streamWriter = File.CreateText(outputFile);
            streamWriter.Close();
        }
        File.WriteAllLines(outputFile, array2, Encoding.UTF8);
        Debug.Log("Decode log Finish\n" + outputFile);
    }

    /// <summary>
    /// Empty when no filename is set, and callers check the filename first so an empty path is
    /// never opened.
    /// </summary>
    private string getFilePath
    {
        get
        {
            if (string.IsNullOrEmpty(this.filename))
            {
                return string.Empty;
            }
            return Path.Combine(Application.persistentDataPath, this.filename);
        }
    }

    /// <summary>
    /// Goes through Debug.Log, so the text reaches HandleLog and is written to the file on a later
    /// Update, not right away.
    /// </summary>
    public static void WriteLog(string text)
    {
        Debug.Log(text);
    }

    /// <summary>
    /// Opens the file in append mode for each entry and closes it straight away, so each call adds
    /// one line that survives a crash after the write.
    /// </summary>
    private void WriteLogToFile(string text)
    {
        if (string.IsNullOrEmpty(this.filename))
        {
            return;
        }
        string path = this.getFilePath;
        // The timestamp comes from ToLongTimeString, so it carries the time of day but no date.
        text = string.Format("[{0:s}] {1:s}", DateTime.Now.ToLongTimeString(), text);
        // Encryption is per line, which is why Decode_Log can decrypt with ReadAllLines; with an
        // empty key the line is stored as plain text.
        if (!string.IsNullOrEmpty(this.key))
        {
            text = EngineTools.EncryptDES(text, this.key);
        }
        using (StreamWriter writer = new StreamWriter(path, true, Encoding.UTF8))
        {
            writer.WriteLine(text);
        }
    }

    /// <summary>
    /// Listeners see the stack trace, but the queued entry's stack trace is never written; Update
    /// uses only the type and condition.
    /// </summary>
    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (this.ExtraLog != null)
        {
            this.ExtraLog(logString, stackTrace, type);
        }
        Log item = new Log
        {
            logType = type,
            condition = logString,
            stacktrace = stackTrace
        };
        this.logs.Add(item);
    }

    /// <summary>
    /// Trims the log file once at startup and then registers HandleLog; entries logged before this
    /// point are not captured.
    /// </summary>
    private void Start()
    {
        if (!string.IsNullOrEmpty(this.filename))
        {
            string text = this.getFilePath;
            // 10485760 is 10 MiB (10 × 1048576), the size above which the file is trimmed.
            int num = 10485760;
            int num2 = 0;
            int num3;
            // The quotient, 1048576, is one tenth of the limit and sets how far below the limit
            // the file shrinks; the remainder is unused.
            num2 = Math.DivRem(num, 10, out num3);
            if (File.Exists(text))
            {
                FileInfo fileInfo = new FileInfo(text);
                // Files at or below 10 MiB are left alone.
                if (fileInfo.Length > num)
                {
                    // Cut offset = length − limit + limit/10. For example, a 12,000,000-byte file
                    // gives 12000000 − 10485760 + 1048576 = 2562816, keeping about 9,437,184
                    // bytes, which is 90% of the limit.
                    num2 = (int)fileInfo.Length - num + num2;
                    string text2 = text + "backup";
                    using (StreamReader streamReader = new StreamReader(File.OpenRead(text)))
                    {
                        using (StreamWriter streamWriter2 = File.CreateText(text2))
                        {
                            string text3 = string.Empty;
                            // The trimmed copy starts with two plain-text lines, the original
                            // length and the cut offset, ahead of the kept log lines.
                            streamWriter2.WriteLine(streamReader.BaseStream.Length.ToString());
                            streamWriter2.WriteLine(num2.ToString());
                            while ((text3 = streamReader.ReadLine()) != null)
                            {
                                // Position is that of the underlying stream, which the reader
                                // advances one buffer at a time, so the cut falls on a buffer
                                // boundary rather than on the exact byte.
                                if (streamReader.BaseStream.Position > (long)num2)
                                {
                                    streamWriter2.WriteLine(text3);
                                }
                            }
                        }
                    }
                    // The original file is replaced by the trimmed copy only after both streams
                    // are closed by the using blocks.
                    File.Delete(text);
                    File.Move(text2, text);
                }
            }
        }
        // From here every Unity log message, including those from WriteLog, goes through
        // HandleLog.
        Application.RegisterLogCallback(new Application.LogCallback(this.HandleLog));
    }

    /// <summary>
    /// Each frame, writes every queued entry as "[Type] message" and removes it from the queue.
    /// </summary>
    private void Update()
    {
        if (this.logs.Count > 0)
        {
            // Loops over a snapshot so that removing entries from the list does not disturb the
            // loop.
            Log[] array = this.logs.ToArray();
            Log[] array2 = array;
            for (int i = 0; i < array2.Length; i++)
            {
                Log log = array2[i];
                string text = string.Format("[{0}] {1}", log.logType, log.condition);
                this.WriteLogToFile(text);
                this.logs.Remove(log);
            }
        }
    }
}
/// <summary>
/// MD5 helpers that return 33-character strings: 32 lowercase hex digits followed by "a".
/// </summary>
public static class Md5Mgr
{
    public const string MD5_VERSION_STRING = "a";

    public static string GetMD5_32(string s)
    {
        MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
        byte[] array = mD5CryptoServiceProvider.ComputeHash(Encoding.UTF8.GetBytes(s));
        StringBuilder stringBuilder = new StringBuilder(32);
        for (int i = 0; i < array.Length; i++)
        {
            // ToString("x") gives one digit for values below 16, so PadLeft keeps two digits per
            // byte; for example, 0x0a becomes "a" and is padded to "0a".
            stringBuilder.Append(array[i].ToString("x").PadLeft(2, '0'));
        }
        // The appended "a" is written as a literal, not read from MD5_VERSION_STRING, though the
        // two are equal.
        return stringBuilder.ToString() + "a";
    }

    public static string GetMD5_File(string fileName)
    {
        FileInfo fileInfo = new FileInfo(fileName);
        // The extension check is case-sensitive, so ".unity3d" and ".dat" files go to the bundle
        // hash while a name ending ".UNITY3D" is hashed whole.
        if (fileInfo.Extension == ".unity3d")
        {
            return Md5Mgr.GetMD5_FileBundle(fileName);
        }
        if (fileInfo.Extension == ".dat")
        {
            return Md5Mgr.GetMD5_FileBundle(fileName);
        }
        FileStream inputStream = new FileStream(fileName, FileMode.Open);
        MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
        byte[] array = mD5CryptoServiceProvider.ComputeHash(inputStream);
        inputStream.Close();
        StringBuilder stringBuilder = new StringBuilder(32);
        for (int i = 0; i < array.Length; i++)
        {
            stringBuilder.Append(array[i].ToString("x").PadLeft(2, '0'));
        }
        return stringBuilder.ToString() + "a";
    }

    /// <summary>
    /// Reads the whole file into memory and zeroes bytes 64 through 99 (36 bytes) before hashing,
    /// so files that differ only in that range get the same digest. The file must be at least 100
    /// bytes long.
    /// </summary>
    public static string GetMD5_FileBundle(string fileName)
    {
        FileStream fileStream = new FileStream(fileName, FileMode.Open);
        MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
        int num = (int)fileStream.Length;
        byte[] array = new byte[num];
        fileStream.Read(array, 0, num);
        // The zeroing changes only the in-memory copy, never the file on disk.
        for (int i = 64; i <= 99; i++)
        {
            array[i] = 0;
        }
        byte[] array2 = mD5CryptoServiceProvider.ComputeHash(array);
        fileStream.Close();
        StringBuilder stringBuilder = new StringBuilder(32);
        for (int i = 0; i < array2.Length; i++)
        {
            stringBuilder.Append(array2[i].ToString("x").PadLeft(2, '0'));
        }
        return stringBuilder.ToString() + "a";
    }

    /// <summary>
    /// Hashes the files as one stream joined in array order, so the same files in another order
    /// give another digest, and an empty array gives the MD5 of empty input.
    /// </summary>
    public static string GetMD5_FileArray(string[] fullPathName)
    {
        MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
        int num = 0;
        // First pass totals the file lengths to size one buffer; the cast to int limits the
        // combined size to int range.
        for (int i = 0; i < fullPathName.Length; i++)
        {
            FileStream fileStream = new FileStream(fullPathName[i], FileMode.Open);
            num += (int)fileStream.Length;
            fileStream.Close();
        }
        byte[] array = new byte[num];
        int num2 = 0;
        // Second pass copies each file in turn at offset num2, which advances by that file's
        // length.
        for (int i = 0; i < fullPathName.Length; i++)
        {
            FileStream fileStream2 = new FileStream(fullPathName[i], FileMode.Open);
            int num3 = (int)fileStream2.Length;
            fileStream2.Read(array, num2, num3);
            num2 += num3;
            fileStream2.Close();
        }
        byte[] array2 = mD5CryptoServiceProvider.ComputeHash(array);
        StringBuilder stringBuilder = new StringBuilder(32);
        for (int i = 0; i < array2.Length; i++)
        {
            stringBuilder.Append(array2[i].ToString("x").PadLeft(2, '0'));
        }
        return stringBuilder.ToString() + "a";
    }
}
/// <summary>
/// Starts an Android SDK web-view purchase. Start has to find the Java class, and Init has to
/// supply the account data before PurchaseMyCard does anything.
/// </summary>
public class MyCardCashFlow : MonoBehaviour, IMyCardCashFlow
{
    private AndroidJavaClass MyCardSDKClass;

    private bool isInit;

    private string Game_ID = string.Empty;

    private string Realm_ID = string.Empty;

    private string Realm_Name = string.Empty;

    private string Character_ID = string.Empty;

    private string Character_Name = string.Empty;

    private string CompanySecurityKey = string.Empty;

    /// <summary>
    /// bool.ToString gives "True"/"False", which is why PurchaseMyCard lowercases these flags
    /// before sending them.
    /// </summary>
    private string send_showDebugger = true.ToString();

    private string send_isTestServer = false.ToString();

    private string CP_TXid = string.Empty;

    private string Billing_Mode = string.Empty;

    private void Start()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // Only created on Android, so on any other platform the class stays null and
        // PurchaseMyCard returns without doing anything.
        this.MyCardSDKClass = new AndroidJavaClass("tw.com.mycard.mycardsdk_unity.MainActivity");
        if (this.MyCardSDKClass == null)
        {
            Debug.Log("MyCardSDKClass is null");
        }
    }

    /// <summary>
    /// Stores the values as strings for the later call. Character_ID is taken from account, and
    /// gametype and gs_id are used only in the transaction-id prefix.
    /// </summary>
    public void Init(string billing_mode, string securitykey, int game_id, int gametype, int db_id, string db_name, int gs_id, int accountType, string account, string character_name, bool test_server)
    {
        this.CompanySecurityKey = securitykey;
        this.Game_ID = game_id.ToString();
        this.Realm_ID = db_id.ToString();
        this.Realm_Name = db_name.ToString();
        this.Character_ID = account;
        this.Character_Name = character_name;
        this.send_isTestServer = test_server.ToString();
        this.Billing_Mode = billing_mode;
        // Builds a fixed-width prefix: gametype, db_id and gs_id as three digits each and
        // accountType as two. For example, 1, 12, 5, 3 gives "00101200503"; values too large for
        // their width make the prefix longer.
        this.CP_TXid = string.Format("{0:000}", gametype) + string.Format("{0:000}", db_id) + string.Format("{0:000}", gs_id) + string.Format("{0:00}", accountType);
        this.isInit = true;
    }

    public void PurchaseMyCard(string NTD, string Product_Desc)
    {
        if (this.MyCardSDKClass == null)
        {
            return;
        }
        if (!this.isInit)
        {
            return;
        }
        // Adds a 17-digit timestamp down to milliseconds, so ids from one Init differ per
        // purchase; with an 11-character prefix the id is 28 characters.
        string text = this.CP_TXid + DateTime.Now.ToString("yyyyMMddHHmmssfff");
        Debug.Log("[MyCardCashFlow]cp_TXid=" + text);
        Debug.Log("[MyCardCashFlow]Product_Desc=" + Product_Desc);
        Debug.Log("[MyCardCashFlow]NTD=" + NTD);
        Debug.Log("[MyCardCashFlow]Game_ID=" + this.Game_ID);
        Debug.Log("[MyCardCashFlow]Realm_ID=" + this.Realm_ID);
        Debug.Log("[MyCardCashFlow]Realm_Name=" + this.Realm_Name);
        Debug.Log("[MyCardCashFlow]Character_ID=" + this.Character_ID);
        Debug.Log("[MyCardCashFlow]Character_Name=" + this.Character_Name);
        Debug.Log("[MyCardCashFlow]send_showDebugger=" + this.send_showDebugger);
        Debug.Log("[MyCardCashFlow]send_isTestServer=" + this.send_isTestServer);
        Debug.Log("[MyCardCashFlow]Billing_Mode=" + this.Billing_Mode);
        // The arguments are passed by position, so their order must match the parameters of the
        // Java StartWebView method.
        this.MyCardSDKClass.CallStatic("StartWebView", new object[]
        {
            text,
            Product_Desc,
            NTD,
            this.Game_ID,
            this.Realm_ID,
            this.Realm_Name,
            this.Character_ID,
            this.Character_Name,
            this.Billing_Mode,
            this.CompanySecurityKey,
            this.send_showDebugger.ToLower(),
            this.send_isTestServer.ToLower()
        });
    }
}
/// <summary>
/// Bridges NStoreManager events to the listeners linked through LinkEvent and sends verified
/// results to the PrivoZo purchase callback.
/// </summary>
public class NaverCashFlow : AbstractCashFlow
{
    /// <summary>
    /// Separates fields in the strings the store plugin sends; NIAPProductInfosResultToList and
    /// GetLocalStoredPurchasesErrorEvent split on it.
    /// </summary>
    private const string DELIMITER = "(*^o^*)";

    /// <summary>
    /// False from Init until InitCompletedEvent fires; BuyProduct returns early while it is false.
    /// </summary>
    protected bool IsInit;

    protected NIAPResult Purchase;

    private string appid = string.Empty;

    private string publickey = string.Empty;

    private string iapkey = string.Empty;

    private string productId = string.Empty;

    private event Action<string> WebServiceResult;

    private event Action<PrivoZoPurchase> PrivoZoAPIPurchaseResult;

    private event Action<string, object> MobileCashFlowResult;

    public override void LinkEvent(Action<string> webServiceResult, Action<string, object> mobileCashFlowResult)
    {
        this.WebServiceResult = webServiceResult;
        this.MobileCashFlowResult = mobileCashFlowResult;
    }

    public override void LinkSendToPrivoZoGameEvent(Action<PrivoZoPurchase> privozoAPIPurchaseResult)
    {
        this.PrivoZoAPIPurchaseResult = privozoAPIPurchaseResult;
    }

    /// <summary>
    /// Subscribes to all ten static NStoreManager events, so each store callback reaches the
    /// matching handler below.
    /// </summary>
    private void Start()
    {
        NStoreManager.onInitCompletedEvent += new Action<string>(this.InitCompletedEvent);
        NStoreManager.onPaymentCompletedEvent += new Action<string>(this.PaymentCompletedEvent);
        NStoreManager.onReceivedProductInfosEvent += new Action<string>(this.ReceivedProductInfosEvent);
        NStoreManager.onReceivedPaymentSeqEvent += new Action<string>(this.ReceivedPaymentSeqEvent);
        NStoreManager.onReceivedReceiptEvent += new Action<string>(this.ReceivedReceiptEvent);
        NStoreManager.onPaymentCanceledEvent += new Action<string>(this.PaymentCanceledEvent);
        NStoreManager.onReceivedLicensesEvent += new Action<string>(this.ReceivedLicensesEvent);
        NStoreManager.onGetLocalStoredPurchasesSuccessEvent += new Action<string>(this.GetLocalStoredPurchasesSuccessEvent);
        NStoreManager.onGetLocalStoredPurchasesErrorEvent += new Action<string>(this.GetLocalStoredPurchasesErrorEvent);
        NStoreManager.onErrorEvent += new Action<string>(this.ErrorEvent);
    }

    private void Destroy()
    {
    }

    /// <summary>
    /// Each handler below logs its input and passes the event name and the raw string to
    /// MobileCashFlowResult when a listener is linked.
    /// </summary>
    protected virtual void InitCompletedEvent(string result)
    {
        this.IsInit = true;
        Debug.Log("[NStore] InitCompletedEvent: " + result);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("InitCompletedEvent", result);
        }
    }

    protected virtual void PaymentCompletedEvent(string result)
    {
        NIAPResult nIAPResult = new NIAPResult(result);
        Debug.Log("[NStore] PaymentCompletedEvent: " + nIAPResult.ToString());
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("PaymentCompletedEvent", result);
        }
    }

    protected virtual void ReceivedProductInfosEvent(string result)
    {
        Debug.Log("[NStore] ReceivedProductInfosEvent: " + result);
        // The prices come from the third delimited field; see NIAPProductInfosResultToList for the
        // expected format.
        List<NIAPProduct> list = this.NIAPProductInfosResultToList(result);
        // The price table is rebuilt on each product list, so codes absent from the newest list
        // lose their price; a code repeated in one list makes Add throw.
        base.ProductPrice.Clear();
        if (list.Count > 0)
        {
            foreach (NIAPProduct current in list)
            {
                base.ProductPrice.Add(current.productCode, current.sellPrice);
            }
        }
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("ReceivedProductInfosEvent", result);
        }
    }

    protected virtual void ReceivedPaymentSeqEvent(string result)
    {
        Debug.Log("[NStore] ReceivedPaymentSeqEvent: " + result);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("ReceivedPaymentSeqEvent", result);
        }
    }

    protected virtual void ReceivedReceiptEvent(string result)
    {
        NIAPResult nIAPResult = new NIAPResult(result);
        Debug.Log("[NStore] ReceivedReceiptEvent: " + nIAPResult.ToString());
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("ReceivedReceiptEvent", result);
        }
    }

    protected virtual void PaymentCanceledEvent(string result)
    {
        Debug.Log("[NStore] PaymentCanceledEvent: " + result);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("PaymentCanceledEvent", result);
        }
    }

    protected virtual void ReceivedLicensesEvent(string result)
    {
        Debug.Log("[NStore] ReceivedLicensesEvent: " + result);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("ReceivedLicensesEvent", result);
        }
    }

    protected virtual void GetLocalStoredPurchasesSuccessEvent(string result)
    {
        Debug.Log("[NStore] GetLocalStoredPurchasesSuccessEvent: " + result);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("GetLocalStoredPurchasesSuccessEvent", result);
        }
    }

    protected virtual void GetLocalStoredPurchasesErrorEvent(string result)
    {
        // The result must hold at least two delimited fields, error code then message; with fewer,
        // indexing array[1] throws.
        string[] array = result.Split(new string[]
        {
            DELIMITER
        }, StringSplitOptions.None);
        string errorCode = array[0];
        string errorMessage = array[1];
        Debug.Log(string.Format("GetLocalStoredPurchasesErrorEvent: [errorCode]{0}, [errorMessage]{1}", errorCode, errorMessage));
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("GetLocalStoredPurchasesErrorEvent", result);
        }
    }

    protected virtual void ErrorEvent(string result)
    {
        Debug.Log("[NStore] ErrorEvent: " + result);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("ErrorEvent", result);
        }
    }

    /// <summary>
    /// Expects at least three delimited fields, the third a JSON object whose "valid" entry is a
    /// list of product objects; each one becomes an NIAPProduct.
    /// </summary>
    public List<NIAPProduct> NIAPProductInfosResultToList(string message)
    {
        List<NIAPProduct> list = new List<NIAPProduct>();
        string[] array = message.Split(new string[]
        {
            DELIMITER
        }, StringSplitOptions.None);
        string aJsonString = array[2];
        IDictionary dictionary = Json.Deserialize(aJsonString) as IDictionary;
        IList iList = (IList)dictionary["valid"];
        foreach (IDictionary current in iList)
        {
            NIAPProduct item = new NIAPProduct(current);
            list.Add(item);
        }
        return list;
    }

    public override void Init(JsonObject json)
    {
        // Cleared before the base setup runs, so after a re-init purchases are blocked again until
        // the store reports that init is complete.
        this.IsInit = false;
        base.Init(json);
        if (json.ContainsKey("appCode"))
        {
            this.appid = json["appCode"].ToString();
        }
        if (json.ContainsKey("iapKey"))
        {
            this.iapkey = json["iapKey"].ToString();
        }
        if (json.ContainsKey("nstorePublicKey"))
        {
            this.publickey = json["nstorePublicKey"].ToString();
        }
    }

    /// <summary>
    /// Always false for this store.
    /// </summary>
    public override bool CanPurchase()
    {
        return false;
    }

    /// <summary>
    /// Only checks IsInit and logs when init has not completed.
    /// </summary>
    public override void BuyProduct(string productID)
    {
        if (!this.IsInit)
        {
            Debug.Log("[NStore] isInit = false");
            return;
        }
    }

    /// <summary>
    /// Keeps the purchase so callbackWebServiceResult can look up its product code and payment
    /// sequence when the web service replies.
    /// </summary>
    protected virtual void VerificationPurchase(NIAPResult ipurchase)
    {
        this.Purchase = ipurchase;
        Debug.Log("[NStore] VerificationPurchase:" + this.Purchase.ToString());
        // Posts the original JSON result as a store order with no extra form data; on success
        // callbackBuySuccess runs and the reply text goes to callbackWebServiceResult.
        base.StartCoroutine(base.CashFlowWebService(this.CreateNaverOrder(this.Purchase.orinJsonResult), (Hashtable)null, new Action(this.callbackBuySuccess), new Action<string>(this.callbackWebServiceResult)));
    }

    protected virtual void callbackBuySuccess()
    {
        Debug.Log("[NStore] callbackBuySuccess");
    }

    /// <summary>
    /// A null reply is ignored. Otherwise the text goes to WebServiceResult and becomes a
    /// PrivoZoPurchase. This needs Purchase to be set and its product code to be in ProductPrice,
    /// or the lookup throws.
    /// </summary>
    protected virtual void callbackWebServiceResult(string text)
    {
        if (text == null)
        {
            return;
        }
        Debug.Log("[NStore] callbackWebServiceResult:" + text);
        if (this.WebServiceResult != null)
        {
            this.WebServiceResult(text);
        }
        if (this.PrivoZoAPIPurchaseResult != null)
        {
            // Currency is chosen from the stored price string: "1100" has no dot and stays KRW,
            // while "0.99" has one and is reported as USD.
            Rate rate = Rate.KRW;
            if (base.ProductPrice[this.Purchase.result.receipt.productCode].Contains("."))
            {
                rate = Rate.USD;
            }
            State state = State.Fail;
            // Only a reply of exactly "0" counts as success; any other text, including an empty
            // one, is reported as Fail and passed on.
            if (text == "0")
            {
                state = State.Success;
            }
            // The stored price string is passed as both the price and the amount, together with
            // the payment sequence and the raw reply.
            this.PrivoZoAPIPurchaseResult(new PrivoZoPurchase(base.ProductPrice[this.Purchase.result.receipt.productCode], rate, base.ProductPrice[this.Purchase.result.receipt.productCode], this.Purchase.result.receipt.paymentSeq, state, text));
        }
    }
}
/// <summary>
/// Same event relay and verification flow as NaverCashFlow for another store plugin. Here the order
/// sent for verification is a JSON object built from the transaction id, app id and receipt.
/// </summary>
public class TStoreCashFlow : AbstractCashFlow
{
    private const string DELIMITER = "(*^o^*)";

    protected bool IsInit;

    protected TIAPPaymentResponse Purchase;

    private string appid = string.Empty;

    private string productId = string.Empty;

    private event Action<string> WebServiceResult;

    private event Action<PrivoZoPurchase> PrivoZoAPIPurchaseResult;

    private event Action<string, object> MobileCashFlowResult;

    public override void LinkEvent(Action<string> webServiceResult, Action<string, object> mobileCashFlowResult)
    {
        this.WebServiceResult = webServiceResult;
        this.MobileCashFlowResult = mobileCashFlowResult;
    }

    public override void LinkSendToPrivoZoGameEvent(Action<PrivoZoPurchase> privozoAPIPurchaseResult)
    {
        this.PrivoZoAPIPurchaseResult = privozoAPIPurchaseResult;
    }

    /// <summary>
    /// Subscribes to no store events, so the handlers below run only if called from elsewhere.
    /// </summary>
    private void Start()
    {
    }

    private void Destroy()
    {
    }

    /// <summary>
    /// Marks the store ready so BuyProduct no longer returns early, then passes the message on.
    /// </summary>
    protected virtual void InitCompleteEvent(string message)
    {
        this.IsInit = true;
        Debug.Log("[TStore] InitCompleteEvent: " + message);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("InitCompleteEvent", message);
        }
    }

    /// <summary>
    /// Parses the message as JSON into a payment response and passes that response's ToString text,
    /// not the raw message, to the listener.
    /// </summary>
    protected virtual void PurchaseCompleteEvent(string message)
    {
        Debug.Log("[TStore] PurchaseCompleteEvent: " + message);
        IDictionary dic = Json.Deserialize(message) as IDictionary;
        TIAPPaymentResponse tIAPPaymentResponse = new TIAPPaymentResponse(dic);
        if (this.MobileCashFlowResult != null)
        {
            this.MobileCashFlowResult("PurchaseCompleteEvent", tIAPPaymentResponse.ToString());
        }
    }

    protected virtual void CommandCompleteEvent(string message)
    {
        Debug.Log("[TStore] CommandCompleteEvent: " + message);
    }

    protected virtual void PurchaseSuccessEvent(string message)
    {
        Debug.Log("[TStore] PurchaseSuccessEvent: " + message);
    }

    /// <summary>
    /// Reads "appId" into appid when present; "test" is parsed with TryParse, so a value that is
    /// not a bool leaves isTest false.
    /// </summary>
    public override void Init(JsonObject json)
    {
        this.IsInit = false;
        bool isTest = false;
        base.Init(json);
        if (json.ContainsKey("appId"))
        {
            this.appid = json["appId"].ToString();
        }
        if (json.ContainsKey("test"))
        {
            bool.TryParse(json["test"].ToString(), out isTest);
        }
    }

    public override bool CanPurchase()
    {
        return false;
    }

    public override void BuyProduct(string productID)
    {
        if (!this.IsInit)
        {
            Debug.Log("[TStore] isInit = false");
            return;
        }
    }

    /// <summary>
    /// Keeps the purchase for callbackWebServiceResult, which reads its txid when the web service
    /// replies.
    /// </summary>
    protected virtual void VerificationPurchase(TIAPPaymentResponse ipurchase)
    {
        this.Purchase = ipurchase;
        Debug.Log("[TStore] VerificationPurchase:" + this.Purchase.ToString());
        // The order body combines the response's txid and receipt with the app id read in Init.
        JsonObject jsonObject = new JsonObject();
        jsonObject.Add("txid", this.Purchase.result.txid);
        jsonObject.Add("appid", this.appid);
        jsonObject.Add("signdata", this.Purchase.result.receipt);
        base.StartCoroutine(base.CashFlowWebService(this.CreateTStoreOrder(jsonObject.ToString()), (Hashtable)null, new Action(this.callbackBuySuccess), new Action<string>(this.callbackWebServiceResult)));
    }

    /// <summary>
    /// After the server accepts the order, asks the store to consume productId with a zero
    /// argument.
    /// </summary>
    protected virtual void callbackBuySuccess()
    {
        Debug.Log("[TStore] callbackBuySuccess");
        TStore.CallCommandRequest(this.productId, TStore.CommandKind.consumeProduct, 0);
    }

    /// <summary>
    /// Same handling as NaverCashFlow: null is ignored, and only a reply of exactly "0" counts as
    /// success.
    /// </summary>
    protected virtual void callbackWebServiceResult(string text)
    {
        if (text == null)
        {
            return;
        }
        Debug.Log("[TStore] callbackWebServiceResult:" + text);
        if (this.WebServiceResult != null)
        {
            this.WebServiceResult(text);
        }
        if (this.PrivoZoAPIPurchaseResult != null)
        {
            Rate rate = Rate.KRW;
            // The price is looked up by productId rather than by the purchase's own product code,
            // so productId must be a key in ProductPrice or this throws.
            if (base.ProductPrice[this.productId].Contains("."))
            {
                rate = Rate.USD;
            }
            State state = State.Fail;
            if (text == "0")
            {
                state = State.Success;
            }
            this.PrivoZoAPIPurchaseResult(new PrivoZoPurchase(base.ProductPrice[this.productId], rate, base.ProductPrice[this.productId], this.Purchase.result.txid, state, text));
        }
    }
}
