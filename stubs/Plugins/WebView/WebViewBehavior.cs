// Stands in for unity-webview by Kogarasi (Kogarasi.WebView: WebViewBehavior, IWebViewCallback): no page is
// fetched; the view keeps the URL it is asked to show and whether it is visible. The view last
// created (until destroyed) is WebViewBehavior.Current, for the Player's text renderer to print
// (its URL and visibility).
// A load starts and finishes on the frame after LoadURL, through the callback.
using UnityEngine;

namespace Kogarasi.WebView
{
    public interface IWebViewCallback
    {
        void onLoadStart(string url);
        void onLoadFinish(string url);
    }

    public class WebViewBehavior : MonoBehaviour
    {
        public static WebViewBehavior Current { get; private set; }

        IWebViewCallback callback;
        bool loadPending;

        public string Url { get; private set; }

        public bool Visible { get; private set; }

        void Awake()
        {
            Current = this;
        }

        void Update()
        {
            if (!loadPending)
                return;
            loadPending = false;
            if (callback != null)
            {
                callback.onLoadStart(Url);
                callback.onLoadFinish(Url);
            }
        }

        public void LoadURL(string url)
        {
            Url = url;
            loadPending = true;
        }

        public void SetVisibility(bool state)
        {
            Visible = state;
        }

        public void SetMargins(int left, int top, int right, int bottom)
        {
        }

        public void setCallback(IWebViewCallback callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// What the Player's `show` prints: the URL and whether the page is shown.
        /// </summary>
        public override string ToString()
        {
            return (Url ?? "(no page)") + (Visible ? " shown" : " hidden");
        }

        public void OnDestroy()
        {
            callback = null;
            Visible = false;
            if (Current == this)
                Current = null;
        }
    }
}
