namespace LanmeLor.Download
{
    /// <summary>
    /// One file being downloaded; the sender's events pass it as e.
    /// </summary>
    public class DownInfo
    {
        public LanmeLor.Download.update3 update3;

        /// <summary>
        /// 下載的網址
        /// </summary>
        public string urlFile = string.Empty;

        /// <summary>
        /// 續傳: the stream already holds the first nowszie bytes
        /// </summary>
        public bool resume = false;

        /// <summary>
        /// 已下載的大小
        /// </summary>
        public int nowszie = 0;

        /// <summary>
        /// 這次收到的大小 (OnHttpDownloadding)
        /// </summary>
        public int addsize = 0;

        /// <summary>
        /// 下載完成且大小正確
        /// </summary>
        public bool IsRight = false;
    }
}
