/*
 * Shows web pages inside the game on Android and iPhone through a WebViewBehavior component, and
 * falls back to the system browser on other platforms. NetWebView creates the component lazily and
 * opens it hidden, with margins and a callback object. WebViewCallbackOBJ then reacts to page
 * events through Main.WebviewManage: it makes the view visible, sets the web UI's title, or closes
 * the view again. Closing destroys the component, so the next access creates a fresh one.
 */
using UnityEngine;
using Kogarasi.WebView;

public class WebViewCallbackOBJ : IWebViewCallback
{
    public WebViewCallbackOBJ()
    {
    }

    public void onLoadStart(string url)
    {
        Debug.Log("call onLoadStart : " + url);
        // The view is opened hidden and only becomes visible once the page starts loading.
        Main.WebviewManage.mWebView.SetVisibility(true);

        // The first load start while showedBuillet is false passes "EVENT" to the web UI and sets
        // the flag, so later loads pass an empty string.
        if (!Main.WebviewManage.showedBuillet)
        {
            Main.UIManager.UIWebview.ShowWebUI("EVENT");
            Main.WebviewManage.showedBuillet = true;
        }
        else
            Main.UIManager.UIWebview.ShowWebUI(string.Empty);
    }

    public void onLoadFinish(string url)
    {
        Debug.Log("call onLoadFinish : " + url);
    }

    public void onLoadFail(string url)
    {
        Main.UIManager.UIWebview.ShowWebUI("Load Error");
        Main.WebviewManage.CloseWebView();
        Debug.Log("call onLoadFail : " + url);
    }

    public void onGetCookie(string cookie)
    {
        Debug.Log("call onGetCookie : " + cookie);
        PrivoZoAPI.StoreCookies(cookie);
    }

    public void onReceivedTitle(string title)
    {
        Debug.Log("call onReceivedTitle : " + title);
        // Null or empty titles are ignored, so the previous title stays.
        if (title == null)
            return;
        else if (title == string.Empty)
            return;

        Main.UIManager.UIWebview.SetTitle(title);
    }

    public void onCloseWindow(string empty)
    {
        Debug.Log("call onCloseWindow : " + empty);
        Main.WebviewManage.CloseWebView();
    }
}

public class NetWebView : MonoBehaviour
{
    public bool showedBuillet = false;
    private WebViewBehavior _mWebView;

    private WebViewCallbackOBJ _mCallBack;

    public NetWebView()
    { }

    public WebViewBehavior mWebView
    {
        get
        {
            if (_mWebView == null)
            {
                // On other platforms the field stays null, and the null checks in callers turn web
                // view calls into no-ops.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                    _mWebView = this.gameObject.AddComponent<WebViewBehavior>();
            }

            return _mWebView;
        }
        set
        {
            if (_mWebView != null)
            {
                // The old component is destroyed before the new value replaces it, so assigning
                // null removes it from the game object.
                GameObject.Destroy(_mWebView);
            }
            _mWebView = value;
        }
    }

    private WebViewCallbackOBJ mCallBack
    {
        get
        {
            if (_mCallBack == null)
            {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                    _mCallBack = new WebViewCallbackOBJ();
            }

            return _mCallBack;
        }
    }

    public void OpenWebView(string iURL, int iLeft, int iTop, int iRight, int iBottom)
    {
        if (mWebView != null)
        {
            mWebView.LoadURL(iURL);
            // LoadURL comes first with the view hidden; onLoadStart later makes it visible.
            mWebView.SetVisibility(false);
            mWebView.SetMargins(iLeft, iTop, iRight, iBottom);
            mWebView.setCallback(mCallBack);
        }
    }

    public void CloseWebView()
    {
        if (mWebView != null)
        {
            mWebView.SetVisibility(false);
            // Setting the property to null afterwards also destroys the component, and the next
            // read of mWebView adds a new one.
            mWebView.OnDestroy();
            mWebView = null;
        }
    }

    public void GetCookie()
    { }

    public void OpenURL(string url)
    {
        if (url == string.Empty)
            return;

        // Margins are scaled from screen height, and multiplying before dividing keeps integer
        // precision: a height of 1440 gives left 140, top 180, right 140 and bottom 100.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            OpenWebView(url,
                        Screen.height * 7 / 72,
                        Screen.height * 9 / 72,
                        Screen.height * 7 / 72,
                        Screen.height * 5 / 72);
        else
            Application.OpenURL(url);
    }

    public void OpenURLByExternal(string url)
    {
        if (url == string.Empty)
            return;

        // Only Android uses the plugin's custom web view; every other platform hands the URL to
        // Application.OpenURL.
        if (Application.platform == RuntimePlatform.Android)
            EtceteraAndroid.showCustomWebView(url, true, false);
        else
            Application.OpenURL(url);
    }

    public void CloseWeb()
    {
        CloseWebView();
    }

    public void GetPrivoZoCookie()
    {
    }

    public void OpenMail(string email, string subject, string body)
    {
        Application.OpenURL("mailto:" + email + "?subject=" + EscapeURL(subject) + "&body=" + EscapeURL(body));
    }

    private string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void OpenFeedBackShop()
    {
        Application.OpenURL(GlobalFunction.GetDownloadWeb());
    }
}
