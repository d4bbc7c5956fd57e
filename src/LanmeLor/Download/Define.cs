/*
 * Declares plain data structs and a log delegate. update2 keeps three of update3's fields
 * (localfilename, md5 and filesize), and update4 wraps a whole update3 with an added lastpos
 * integer.
 */
namespace LanmeLor.Download
{
    public struct update2
    {
        public string localfilename;
        public string md5;
        public int filesize;
    }

    public struct update3
    {
        public string kind;
        public string urlfilename;
        public string localfilename;
        public string md5;
        public int filesize;
        public int timeout;
        public string srcstr;
    }

    public struct update4
    {
        public LanmeLor.Download.update3 update3;
        public int lastpos;
    }

    public delegate void HttpLogEvent(string text);
}
