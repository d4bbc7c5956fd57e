/*
 * Unity component that sets up the plugin once, then keeps its session in step with the app being
 * paused or resumed. It also passes the player ID, age, gender and named activity events to the
 * plugin's static calls. Setup runs in whichever of Initialization or Awake comes first, guarded
 * by bInit.
 */
using UnityEngine;

public class UI_IgaworksUnityPlugin : IgaworksUnityPluginAOS
{

    public string UserId;
    /// <summary>
    /// Set after the first setup so InitPlugin and startApplication never run twice.
    /// </summary>
    bool bInit = false;
    /// <summary>
    /// True after setup and while in the foreground; false while paused.
    /// </summary>
    bool m_bAppRun = false;   

    public bool bAppRun
    {
        get { return m_bAppRun; }
        set { m_bAppRun = value; }
    }

    public void Initialization()
    {
        if (bInit == true)
            return;
        InitPlugin();

        IgaworksUnityPluginAOS.Common.startApplication();
        bAppRun = true; 

        bInit = true;
    }

    void Awake()
    {
        if (bInit == true)
            return;

        InitPlugin();

        IgaworksUnityPluginAOS.Common.startApplication();
        bAppRun = true;

        bInit = true;
    }

    /// <summary>
    /// Opens the first session; later sessions are opened when the app resumes.
    /// </summary>
    void Start()
    {
        IgaworksUnityPluginAOS.Common.startSession();
    }

    /// <summary>
    /// A pauseStatus of true ends the session; false starts a new one.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Debug.Log("go to Background");
            IgaworksUnityPluginAOS.Common.endSession();
            bAppRun = false;
        }
        else
        {
            Debug.Log("go to Foreground");
            IgaworksUnityPluginAOS.Common.startSession();
            bAppRun = true;
        }
    }
    public void CompleteLogin()
    {
        // The player ID is turned into a string and kept in UserId before being sent on.
        UserId = Main.SaveData.PlayerID.ToString();//into User Account ID
        IgaworksUnityPluginAOS.Common.setUserId(UserId);
    }
    
    public void OpenOfferwall()
    {
        IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
    }

    public void SetAdbrixUserAgeAndGender(int iAge, bool bMale)
    {
        IgaworksUnityPluginAOS.Adbrix.setAge(iAge);
        // Any false bMale is sent as FEMALE.
        if (bMale == true)
        {
            IgaworksUnityPluginAOS.Adbrix.setGender(Gender.MALE);
        }
        else
        {
            IgaworksUnityPluginAOS.Adbrix.setGender(Gender.FEMALE);
        }

    }

    public void SetFirstTimeExperienceInfo(string strActivityName)
    {
        IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(strActivityName);
    }

    public void SetRetentionInfo(string strActivityName)
    {
        IgaworksUnityPluginAOS.Adbrix.retention(strActivityName);
    }
    public void SetBuyInfo(string strActivityName)
    {
        IgaworksUnityPluginAOS.Adbrix.buy(strActivityName);
    }
}
