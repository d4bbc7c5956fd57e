using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Xml;

/// <summary>
/// The game's settings and account file (Main.SystemFile), in XML.
/// The file shipped with the game, Application.dataPath/SystemFile.xml, gives the server address
/// (ServerIP, ServerPORT), the patch address (FTP) and the first settings. What the player changes
/// (music, counters, skill slots) and the account are saved to Application.persistentDataPath/
/// SystemFile.xml and read back over the shipped values; the server and patch addresses are only
/// ever read from the shipped file.
/// </summary>
public class SystemFile
{
    private const string FILENAME = "SystemFile.xml";

    private static SystemFile s_Instance;

    private SystemFile() { }

    public static SystemFile Instance
    {
        get
        {
            if (s_Instance == null) s_Instance = new SystemFile();
            return s_Instance;
        }
    }

    // From the shipped file only.
    public string ServerIP = string.Empty;
    public int ServerPORT;
    public string FTP = string.Empty;
    public string CashFlowTest = string.Empty;

    // Settings.
    public bool Music = true;
    public int OnlineTime;
    public int BattleWinCount;
    public ushort Slot1_SkillID;
    public byte Slot1_SkillKind;
    public ushort Slot2_SkillID;
    public byte Slot2_SkillKind;
    public ushort Slot3_SkillID;
    public byte Slot3_SkillKind;

    // Account. With no account saved the login screen offers the choice of login (LoginType_Select).
    public string Account = string.Empty;
    public string Password = string.Empty;
    public string PlayerID = string.Empty;
    public eLoginType CommunityBind = eLoginType.LoginType_Select;

    private string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, FILENAME); }
    }

    /// <summary>
    /// Reads the shipped file through WWW (a coroutine, as the game's data folder is read), then the
    /// saved settings over it.
    /// </summary>
    public IEnumerator LoadXML()
    {
        WWW www = new WWW("file://" + Path.Combine(Application.dataPath, FILENAME));
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            XmlElement root = Parse(www.text);
            ServerIP = GetValue(root, "ServerIP", ServerIP);
            ServerPORT = int.Parse(GetValue(root, "ServerPORT", ServerPORT.ToString()));
            FTP = GetValue(root, "FTP", FTP);
            CashFlowTest = GetValue(root, "CashFlowTest", CashFlowTest);
            ReadSetting(root);
        }
        else
        {
            Debug.LogError("[SystemFile]LoadXML " + www.error);
        }

        if (File.Exists(SavePath))
        {
            ReadSetting(Parse(File.ReadAllText(SavePath)));
        }
    }

    /// <summary>
    /// Reads the saved account; with no saved file the defaults above stay.
    /// </summary>
    public void LoadAccountInfo()
    {
        if (!File.Exists(SavePath))
            return;

        XmlElement root = Parse(File.ReadAllText(SavePath));
        Account = GetValue(root, "Account", Account);
        Password = GetValue(root, "Password", Password);
        PlayerID = GetValue(root, "PlayerID", PlayerID);
        CommunityBind = (eLoginType)Enum.Parse(typeof(eLoginType), GetValue(root, "CommunityBind", CommunityBind.ToString()));
    }

    /// <summary>
    /// Writes the settings and the account to persistentDataPath.
    /// </summary>
    public void SaveXML()
    {
        XmlDocument doc = new XmlDocument();
        doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
        XmlElement root = doc.CreateElement("SystemFile");
        doc.AppendChild(root);

        SetValue(root, "Music", Music.ToString());
        SetValue(root, "OnlineTime", OnlineTime.ToString());
        SetValue(root, "BattleWinCount", BattleWinCount.ToString());
        SetValue(root, "Slot1_SkillID", Slot1_SkillID.ToString());
        SetValue(root, "Slot1_SkillKind", Slot1_SkillKind.ToString());
        SetValue(root, "Slot2_SkillID", Slot2_SkillID.ToString());
        SetValue(root, "Slot2_SkillKind", Slot2_SkillKind.ToString());
        SetValue(root, "Slot3_SkillID", Slot3_SkillID.ToString());
        SetValue(root, "Slot3_SkillKind", Slot3_SkillKind.ToString());

        SetValue(root, "Account", Account);
        SetValue(root, "Password", Password);
        SetValue(root, "PlayerID", PlayerID);
        SetValue(root, "CommunityBind", CommunityBind.ToString());

        doc.Save(SavePath);
    }

    /// <summary>
    /// A role-ID login has just replaced the account with the player id; it is saved at once, not
    /// at the next pause or quit.
    /// </summary>
    public void SaveAccountInfoSwitchLogin()
    {
        SaveXML();
    }

    /// <summary>
    /// Forgets the account (after a social logout or unregister), so the next start offers the
    /// choice of login again.
    /// </summary>
    public void CleanAccountInfo()
    {
        Account = string.Empty;
        Password = string.Empty;
        PlayerID = string.Empty;
        CommunityBind = eLoginType.LoginType_Select;
        SaveXML();
    }

    private void ReadSetting(XmlElement root)
    {
        Music = bool.Parse(GetValue(root, "Music", Music.ToString()));
        OnlineTime = int.Parse(GetValue(root, "OnlineTime", OnlineTime.ToString()));
        BattleWinCount = int.Parse(GetValue(root, "BattleWinCount", BattleWinCount.ToString()));
        Slot1_SkillID = ushort.Parse(GetValue(root, "Slot1_SkillID", Slot1_SkillID.ToString()));
        Slot1_SkillKind = byte.Parse(GetValue(root, "Slot1_SkillKind", Slot1_SkillKind.ToString()));
        Slot2_SkillID = ushort.Parse(GetValue(root, "Slot2_SkillID", Slot2_SkillID.ToString()));
        Slot2_SkillKind = byte.Parse(GetValue(root, "Slot2_SkillKind", Slot2_SkillKind.ToString()));
        Slot3_SkillID = ushort.Parse(GetValue(root, "Slot3_SkillID", Slot3_SkillID.ToString()));
        Slot3_SkillKind = byte.Parse(GetValue(root, "Slot3_SkillKind", Slot3_SkillKind.ToString()));
    }

    private static XmlElement Parse(string text)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(text);
        return doc.DocumentElement;
    }

    /// <summary>
    /// The text of the element called name, or def when the file has no such element.
    /// </summary>
    private static string GetValue(XmlElement root, string name, string def)
    {
        XmlNode node = root.SelectSingleNode(name);
        return node == null ? def : node.InnerText;
    }

    private static void SetValue(XmlElement root, string name, string value)
    {
        XmlElement element = root.OwnerDocument.CreateElement(name);
        element.InnerText = value;
        root.AppendChild(element);
    }
}
