/*
 * Frames an in-game web page with a title label, a title background and a close button. Awake
 * links child widgets by name, stores the names of the two button objects in static fields for
 * other code to read, and hides the panel. ShowWebUI hides three UIFTP panels when that UI exists
 * and, in the main game state, moves the frame sprites onto the UIBASE atlas. It then asks
 * UIWebviewBack to show its close button and places and shows the panel. ManageAtlas and
 * ReleaseAtlas register and release the atlases of the collected sprites with the texture manager.
 */
using UnityEngine;

public class UI_Webview : UIProgressBase, IPreloadUI
{
    public UIPanel Pnl_Webview;
    public UILabel Lbl_WebTitle;
    private UISprite[] AllSprites;

    public UISprite Sprite_WebTitle_BG;
    public UIButtonDelegate Sprite_WebTitle_BG_Delegate;

    public UISprite SSprite_Close_BG;
    public UIButtonDelegate SSprite_Close_BG_Delegate;
    /// <summary>
    /// These fields are static and so shared by every instance; the last Init to run sets them.
    /// </summary>
    static string _Name_SSprite_Close_BG_Delegate;
    static string _Name_Sprite_WebTitle_BG_Delegate;

    /// <summary>
    /// Local positions that ShowWebUI applies to this object and to the panel.
    /// </summary>
    public readonly Vector3 OBJ_WEBVIEW_POS = new Vector3(2.0f, 0f, -100);
    public readonly Vector3 PNL_TITLE_POS = new Vector3(0f, -66, 0f);

    #region 組件連結

    /// <summary>
    /// Returns an empty string until Init has stored a name, so callers never get null.
    /// </summary>
    public static string Name_SSprite_Close_BG_Delegate
    {
        get
        { return !string.IsNullOrEmpty(_Name_SSprite_Close_BG_Delegate) ? _Name_SSprite_Close_BG_Delegate : string.Empty; }
    }

    public static string Name_Sprite_WebTitle_BG_Delegate
    {
        get
        { return !string.IsNullOrEmpty(_Name_Sprite_WebTitle_BG_Delegate) ? _Name_Sprite_WebTitle_BG_Delegate : string.Empty; }
    }

    void StartComponentLinks()
    {
        MonoBehaviour[] array = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int i = 0; i < array.Length; i++)
        {
            switch (array[i].gameObject.name)
            {
                case "Pnl_Webview":
                    Pnl_Webview = array[i] as UIPanel;
                    break;
                case "Lbl_WebTitle":
                    Lbl_WebTitle = array[i] as UILabel;
                    break;
                case "Sprite_WebTitle_BG":
                    // The sprite and the button delegate share this object; the type test routes
                    // each to its own field.
                    if(array[i] as UISprite) Sprite_WebTitle_BG = array[i] as UISprite;
                    else if (array[i] as UIButtonDelegate) Sprite_WebTitle_BG_Delegate = array[i] as UIButtonDelegate;
                    break;
                case "SSprite_Close_BG":
                    if(array[i] as UISprite) SSprite_Close_BG = array[i] as UISprite;
                    else if (array[i] as UIButtonDelegate) SSprite_Close_BG_Delegate = array[i] as UIButtonDelegate;
                    break;

            }
        }
    }
    #endregion

    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    public void Init()
    {
        _Name_SSprite_Close_BG_Delegate = SSprite_Close_BG_Delegate.name;
        _Name_Sprite_WebTitle_BG_Delegate = Sprite_WebTitle_BG_Delegate.name;

        // The panel stays hidden until ShowWebUI shows it.
        Pnl_Webview.cachedGameObject.SetActive(false);
    }

    public void ShowWebUI(string title)
    {
        if (Main.UIManager.UIFTP != null)
        {
            Main.UIManager.UIFTP.Panel_ComicBook.gameObject.SetActive(false);
            Main.UIManager.UIFTP.Panel_MiniGame.gameObject.SetActive(false);
            Main.UIManager.UIFTP.Pnl_Message.gameObject.SetActive(false);
        }

        // The atlas swap happens only in the main game state.
        if (Main.GameStatus == EGameStatus.Main)
        {
            ReloadAtlas();
        }

        if (Main.UIManager.UIWebviewBack != null) Main.UIManager.UIWebviewBack.ShowWebCloseBtn();

        gameObject.transform.localPosition = OBJ_WEBVIEW_POS;
        Lbl_WebTitle.text = title;
        Pnl_Webview.transform.localPosition = PNL_TITLE_POS;

        Sprite_WebTitle_BG.cachedGameObject.SetActive(true);

        Pnl_Webview.cachedGameObject.SetActive(true);
    }

    public void SetTitle(string title)
    {
        Lbl_WebTitle.text = title;
    }

    /// <summary>
    /// Fills AllSprites and registers each sprite's atlas; ReleaseAtlas later walks the same array.
    /// GetComponentsInChildren is called without true, so sprites inactive at that moment are
    /// skipped.
    /// </summary>
    public void ManageAtlas()
    {
        if (Main.TextureManager == null) return;
        //先加入基本的Atlas
        AllSprites = gameObject.GetComponentsInChildren<UISprite>();
        foreach (UISprite spr in AllSprites)
        {
            Main.TextureManager.AddAtlas(spr.atlas);
        }
    }

    public void ReleaseAtlas()
    {
        if (Main.TextureManager == null) return;

        // Releases each atlas by name, then clears the sprite's atlas reference.
        foreach (UISprite spr in AllSprites)
        {
            Main.TextureManager.ReleaseAtlas(spr.atlas.name);
            spr.atlas = null;
        }
    }

    public void ReloadAtlas()
    {
        if (Main.TextureManager == null) return;

        // Once the title background is already on UIBASE the swap is done, so later calls return
        // without releasing anything again.
        if (Sprite_WebTitle_BG.atlas.name == "UIBASE") return;

        if (Sprite_WebTitle_BG != null)
        {
            Main.TextureManager.ReleaseAtlas(Sprite_WebTitle_BG.atlas.name);
            GlobalFunction.SetSprite(Sprite_WebTitle_BG, "BOD_31", "UIBASE");
        }

        if (SSprite_Close_BG != null)
        {
            Main.TextureManager.ReleaseAtlas(SSprite_Close_BG.atlas.name);
            GlobalFunction.SetSprite(SSprite_Close_BG, "BOD_008", "UIBASE");
            // Keeps the close sprite's x and y and changes only z.
            SSprite_Close_BG.gameObject.transform.localPosition = new Vector3(SSprite_Close_BG.gameObject.transform.localPosition.x, SSprite_Close_BG.gameObject.transform.localPosition.y, 2f);
        }
    }
}
