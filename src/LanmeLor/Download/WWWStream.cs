using System.Collections;
using UnityEngine;

namespace LanmeLor.Download
{
    /// <summary>
    /// Reads a file or url with WWW into a node; a caller waits for node.isDone.
    /// </summary>
    public class WWWStream
    {
        public class node
        {
            public string url = string.Empty;
            public bool isDone = false;

            /// <summary>
            /// 讀到的資料 (WWW.bytes; an error is logged)
            /// </summary>
            public byte[] buff = null;
        }

        public static IEnumerator RunWWWStream(node n)
        {
            WWW www = new WWW(n.url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(string.Format("[WWWStream] {0} : {1}", n.url, www.error));
            }
            n.buff = www.bytes;
            n.isDone = true;
        }
    }
}
