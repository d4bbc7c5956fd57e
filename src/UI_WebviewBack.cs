/*
 * Manages the close button shown over a web view. Awake first links fields to child components by
 * GameObject name, then runs Init, which needs those links, hides the panel and hooks the click
 * handler. ShowWebCloseBtn places and shows the panel; the handler re-enables the comic book and
 * mini game panels and closes the web view.
 */
using UnityEngine;

public class UI_WebviewBack : UIBase
{
    public readonly Vector3 OBJ_WEBVIEW_CLOSE_POS = new Vector3(0, 0, -110);
    public readonly Vector3 PNL_CLOSE_POS = new Vector3(-100, -66, 0);

    public UIPanel Pnl_WebviewBack;
    public UIButton Btn_Close;

    public UILabel Btn_Close_Lbl;
    public UIButtonDelegate Btn_Close_Delegate;
    private static string _Name_Btn_Close_Delegate = null;
    public static string Name_Btn_Close_Delegate
    {
        // Empty string until Init has stored a name.
        get { return (!string.IsNullOrEmpty(_Name_Btn_Close_Delegate)) ? _Name_Btn_Close_Delegate : string.Empty; }
    }

    private void StartComponentLinks()
    {
        // Includes inactive children and assigns by GameObject name; on Btn_Close only a
        // UIButtonDelegate is taken, because the type is checked with is first.
        var links = this.gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (var li = 0; li < links.Length; li++)
        {
            switch (links[li].gameObject.name)
            {
                case "Pnl_WebviewBack":
                    Pnl_WebviewBack = links[li] as UIPanel; continue;
                case "Btn_Close":
                    if (links[li] is UIButtonDelegate)
                        Btn_Close_Delegate = links[li] as UIButtonDelegate; continue;
                case "Btn_Close_Lbl":
                    Btn_Close_Lbl = links[li] as UILabel; continue;

            }
        }
    }

    public void Init()
    {

        #region Static
        // Static, so the name is shared by all instances and can be read through
        // Name_Btn_Close_Delegate.
        _Name_Btn_Close_Delegate = Btn_Close_Delegate.name;
        #endregion

        #region CachedGameObject : 測試用
        Pnl_WebviewBack.cachedGameObject.SetActive(false);
        #endregion

        #region ComponentEvents

        Btn_Close_Delegate.OnClick_Event = OnWebCloseClick;

        #endregion
    }


    public void Awake()
    {
        StartComponentLinks();
        Init();
    }

    public void ShowWebCloseBtn()
    {
        // Moves this object and the panel to fixed close-button positions before the panel is
        // shown.
        this.gameObject.transform.localPosition = OBJ_WEBVIEW_CLOSE_POS;
        Pnl_WebviewBack.gameObject.transform.localPosition = PNL_CLOSE_POS;
        Pnl_WebviewBack.cachedGameObject.SetActive(true);
    }

    /// <summary>
    /// Web關閉按鈕觸發後的功能
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    public void OnWebCloseClick(object Sender, object e)
    {
        // Each step checks its manager or screen for null, so the click still closes what is
        // present.
        if (Main.UIManager.UIFTP != null)
        {
            Main.UIManager.UIFTP.Panel_ComicBook.gameObject.SetActive(true);
            Main.UIManager.UIFTP.Panel_MiniGame.gameObject.SetActive(true);
        }
        // 關閉Webview
        if (Main.WebviewManage != null)
        {
            Main.WebviewManage.CloseWeb();
        }

        // 關閉 UIWebview
        if (Main.UIManager.UIWebview != null)
        {
            //Web關閉時 將多餘圖片物件關閉  
            Pnl_WebviewBack.cachedGameObject.SetActive(false);
            Main.UIManager.UIWebview.Pnl_Webview.cachedGameObject.SetActive(false);
            Main.UIManager.UIWebview.Sprite_WebTitle_BG.cachedGameObject.SetActive(false);
            //試玩網頁不需要回復圖集 (試玩關卡不會讀取 UIMainGame Scene)
            if (Main.GameStatus == EGameStatus.Main)
                Main.UIManager.UIWebview.ReloadAtlas();
        }
    }

}
