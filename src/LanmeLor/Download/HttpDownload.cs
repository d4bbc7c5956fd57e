/*
 * Checks a remote file list against a local record of installed files and downloads whatever is
 * missing or changed into a save directory. DownloadUpdate3 reads the remote list update3.dat into
 * _List3 and _bulletin, and LoadLocalUpdate2 reads the local record update2.dat into _List2.
 * CompareListDownload then builds _NeedDLList and rewrites update2.dat with only the matching
 * entries, and DownloadAddList fetches each needed entry through DownLoadFile into update4.tmp and
 * writes it out with SaveUpdateFile. update4.dat holds the raw list line of the entry being
 * fetched, so an interrupted transfer of that same entry can resume from the temp file. Nested
 * enumerators go to the OnCoroutine hook when one is set and are otherwise stepped inline, and
 * progress and results reach callers through the eventHandler events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LanmeLor.Memory;
using UnityEngine;

namespace LanmeLor.Download
{
    public class HttpDownload
    {
        /// <summary>
        /// When resuming, DownLoadFile moves back this many bytes from the end of the temp file and
        /// fetches them again, e.g. a 100000-byte temp file restarts at 59040.
        /// </summary>
        public const int DOWNLOADBUF = 40960;

        /// <summary>
        /// Marker that must be the first line of update3.dat and update2.dat; when the first line
        /// differs, the readers stop and return an empty list.
        /// </summary>
        protected const string _CheckCode = "AVWSEN";
        /// <summary>
        /// update2.dat is the local record of installed files: the marker line, then one "name md5
        /// size" line per file.
        /// </summary>
        protected const string _UPDATE2 = "update2.dat";
        /// <summary>
        /// update3.dat is the remote list: marker, required client version, bulletin, then one
        /// entry per line.
        /// </summary>
        protected const string _UPDATE3 = "update3.dat";
        /// <summary>
        /// update4.dat holds only the raw list line of the entry currently being downloaded.
        /// </summary>
        protected const string _UPDATE4 = "update4.dat";
        /// <summary>
        /// Temp file that receives the bytes of each download, reused for every entry.
        /// </summary>
        protected const string _TMPUPDATE4 = "update4.tmp";

        /// <summary>
        /// Joined to file names by plain concatenation, so it must already end with a separator;
        /// when empty, DownloadUpdate3 downloads nothing and reports an empty list.
        /// </summary>
        protected string _Url = string.Empty;
        protected string _SavePath = string.Empty;

        /// <summary>
        /// Subscribes the log handler and creates the save directory if needed, so later file
        /// writes can assume it exists.
        /// </summary>
        public HttpDownload(string url, string savepath, HttpLogEvent logevent)
        {
            _Url = url;
            _SavePath = savepath;
            this.DoLog += logevent;
            if (!Directory.Exists(savepath))
            {
                Directory.CreateDirectory(savepath);
            }
        }

        #region EventHandler
        /// <summary>
        /// Backing delegates for the public events; each is invoked directly after a null check.
        /// </summary>
        protected eventHandler _OnStartDownloadList;
        protected eventHandler _OnEndDownloadList;
        protected eventHandler _OnHttpDownloadStart;
        protected eventHandler _OnHttpDownloadding;
        protected eventHandler _OnHttpDownloadEnd;
        protected eventHandler _OnGetDownloadList;
        protected eventHandler _OnGetDownloadListEnd;
        protected eventHandler _OnError;
        protected eventHandler _OnClearTryNum;

        /// <summary>
        /// 下載列表開始
        /// </summary>
        public event eventHandler OnStartDownloadList
        {
            add { _OnStartDownloadList += value; }
            remove { _OnStartDownloadList -= value; }
        }

        /// <summary>
        /// 下載列表結束
        /// </summary>
        public event eventHandler OnEndDownloadList
        {
            add { _OnEndDownloadList += value; }
            remove { _OnEndDownloadList -= value; }
        }

        /// <summary>
        /// 檔案下載開始
        /// </summary>
        public event eventHandler OnHttpDownloadStart
        {
            add { _OnHttpDownloadStart += value; }
            remove { _OnHttpDownloadStart -= value; }
        }

        /// <summary>
        /// 檔案下載中
        /// </summary>
        public event eventHandler OnHttpDownloadding
        {
            add { _OnHttpDownloadding += value; }
            remove { _OnHttpDownloadding -= value; }
        }

        /// <summary>
        /// 檔案下載結束
        /// </summary>
        public event eventHandler OnHttpDownloadEnd
        {
            add { _OnHttpDownloadEnd += value; }
            remove { _OnHttpDownloadEnd -= value; }
        }

        /// <summary>
        /// 取得準備下載的列表
        /// </summary>
        public event eventHandler OnGetDownloadList
        {
            add { _OnGetDownloadList += value; }
            remove { _OnGetDownloadList -= value; }
        }

        /// <summary>
        /// 下載列表裡的檔案全部完成
        /// </summary>
        public event eventHandler OnGetDownloadListEnd
        {
            add { _OnGetDownloadListEnd += value; }
            remove { _OnGetDownloadListEnd -= value; }
        }

        /// <summary>
        /// 下載發生Error
        /// </summary>
        public event eventHandler OnError
        {
            add { _OnError += value; }
            remove { _OnError -= value; }
        }

        /// <summary>
        /// Raised after the remote list is read successfully and after every needed file has
        /// downloaded, but not after a failure.
        /// </summary>
        public event eventHandler OnClearTryNum
        {
            add { _OnClearTryNum += value; }
            remove { _OnClearTryNum -= value; }
        }
        #endregion

        #region Log Event
        /// <summary>
        /// AddLog sends messages to these subscribers.
        /// </summary>
        protected event HttpLogEvent DoLog;
        #endregion

        #region Delegate
        /// <summary>
        /// e carries the list or DownInfo that goes with the event, or null.
        /// </summary>
        public delegate void eventHandler(object Sender, object e);
        /// <summary>
        /// Lets the host run a nested enumerator and hand back an object to yield; with several
        /// subscribers only the last return value is yielded.
        /// </summary>
        public delegate object Coroutine(IEnumerator routine);
        #endregion

        protected Coroutine _OnCoroutine;
        public event Coroutine OnCoroutine
        {
            add { _OnCoroutine += value; }
            remove { _OnCoroutine -= value; }
        }

        /// <summary>
        /// Sum of filesize over every remote list entry, including those that need no download.
        /// </summary>
        protected int _TotalNeedDownload = 0;
        public int TotalNeedDownload { get { return _TotalNeedDownload; } }

        #region records of
        /// <summary>
        /// Local records; after CompareListDownload only entries whose md5 matches remain, and
        /// SaveUpdateFile adds each file it writes.
        /// </summary>
        protected List<update2> _List2 = null;
        /// <summary>
        /// Entries parsed from the remote list by DownloadUpdate3.
        /// </summary>
        protected List<update3> _List3 = null;

        /// <summary>
        /// 準備下載的列表
        /// </summary>
        protected List<update3> _NeedDLList = null;
        #endregion


        #region SaveLog Methodt
        /// <summary>
        /// Each message goes to the DoLog subscribers and also to the console.
        /// </summary>
        protected void AddLog(string msg)
        {
            if (DoLog != null)
            {
                DoLog(msg);
            }

            Console.WriteLine(msg);
        }
        #endregion
        #region temp

        /// <summary>
        /// url 加上時間 因為不知是否是clsoe的網頁  所以用時間 亂數
        /// </summary>
        /// <param name="_url"></param>
        /// <returns></returns>
        public static string GetUrlAddTime(string _url)
        {
            // The current time as an OLE Automation number becomes the query string, so each call
            // yields a different URL.
            return String.Format("{0}?{1}", _url, DateTime.Now.ToOADate());
        }
        /// <summary>
        /// Click handler given to the version-mismatch dialog.
        /// </summary>
        protected void OnClick_Web(System.Object Sender, System.Object e)
        {
            Main.WebviewManage.OpenFeedBackShop();
        }
        #endregion

        #region #Download All File

        protected string _bulletin = string.Empty;
        public string bulletin { get { return _bulletin; } }
        /// <summary>
        /// 取得最新的update3.dat
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator DownloadUpdate3()
        {
            if (_OnStartDownloadList != null)
            {
                _OnStartDownloadList(this, null);
            }

            // Rebuilt on every call so repeated calls do not stack entries.
            _List3 = new List<update3>();

            if (_Url != string.Empty)
            {
                DownInfo dl = new DownInfo();
                // resume false with a fresh MemoryStream, so the list is always fetched from the
                // first byte.
                dl.resume = false;
                dl.urlFile = _Url + _UPDATE3;

                dl.update3.kind = "O";
                dl.update3.urlfilename = _UPDATE3;
                dl.update3.localfilename = _UPDATE3;
                dl.update3.timeout = 5000; /* 5sec */

                

                using (MemoryStream ms = new MemoryStream())
                {
                    if (_OnCoroutine != null)
                    {
                        // Yielding the host's returned object lets the host wait until
                        // DownLoadFile finishes before the stream is read.
                        yield return _OnCoroutine(DownLoadFile(dl, ms));
                    }
                    else
                    {
                        IEnumerator iterator = DownLoadFile(dl, ms);
                        while (iterator.MoveNext())
                        {
                            yield return iterator.Current;
                        }
                    }

                    // Parsing takes place only when the DownInfo is marked right after the
                    // download.
                    if (dl.IsRight)
                    {
                        // The download leaves the position at the end, so the stream is rewound
                        // before reading.
                        ms.Position = 0;

                        StreamReader treader = new StreamReader(ms);

                        string checkcode = string.Empty;
                        string ver = string.Empty;
                        // The cap stops the loop on its 10000th pass, so at most 9999 lines are
                        // read and any lines after that are dropped.
                        int safecount = 0;
                        while (true)
                        {
                            safecount++;
                            if (safecount >= 10000) { break; }
                            string l = treader.ReadLine();
                            if (l != null)
                            {
                                // With a wrong first line the loop ends with an empty _List3, yet
                                // OnClearTryNum and OnEndDownloadList are still raised, and
                                // OnError is not.
                                if (checkcode == string.Empty)
                                {
                                    if (l == HttpDownload._CheckCode)
                                        checkcode = l;
                                    else
                                        break;
                                }
                                else if (ver == string.Empty)
                                {
                                    // The second line is the required version, matched as a
                                    // substring of Main.ClientVer, e.g. "1.2" passes for client
                                    // "1.2.3". On a mismatch a dialog is shown, every coroutine on
                                    // Main.Instance is stopped and no end event is raised.
                                    ver = l;
                                    if (!Main.ClientVer.Contains(ver))
                                    {
                                        AddLog("Client version is " + Main.ClientVer + ".  Need to update to version " + ver);
                                        GlobalFunction.ShowDownloadError("請下載最新的巨龍守護者遊戲版本.", "資料下載錯誤"
                                            , new UIButtonDelegate.eventHandler(OnClick_Web));
                                        Main.Instance.StopAllCoroutines();
                                        yield break;
                                    }
                                }
                                else
                                {
                                    // The first line after the version becomes the bulletin while
                                    // _bulletin is still empty.
                                    if (_bulletin == string.Empty)
                                    {
                                        _bulletin = l;
                                        continue;
                                    }

                                    update3 o = new update3();

                                    // Runs of spaces collapse, so "O a.bin a.bin abc 1200" gives
                                    // five fields. Lines with fewer than five fields are skipped.
                                    string[] s = l.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (s.Length < 5)
                                    {
                                        continue;
                                    }

                                    // The raw line is kept so DownloadAddList can match it against
                                    // update4.dat for resume.
                                    o.srcstr = l;
                                    o.kind = s[0];
                                    o.urlfilename = s[1];
                                    o.localfilename = s[2];
                                    o.md5 = s[3];
                                    // A size that is not numeric makes Convert.ToInt32 throw,
                                    // which ends this enumerator with the exception.
                                    o.filesize = (int)Convert.ToInt32(s[4]);
                                    // s[5] is read as the timeout only when a line has seven or
                                    // more fields; with five or six fields the timeout is 5000.
                                    if (s.Length > 6)
                                    {
                                        o.timeout = Convert.ToInt32(s[5]);
                                    }
                                    else
                                    {
                                        o.timeout = 5000;
                                    }

                                    _List3.Add(o);
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A failed list download raises OnError with the DownInfo and stops, so
                        // OnEndDownloadList is not raised.
                        if (this._OnError != null)
                        {
                            this._OnError(this, dl);
                        }
                        yield break;
                    }

                } // using

                if (_OnClearTryNum != null)
                {
                    this._OnClearTryNum(this, null);
                }

            }

            // Also raised with an empty list when _Url is empty.
            if (this._OnEndDownloadList != null)
            {
                this._OnEndDownloadList(this, _List3);
            }
        }

        /// <summary>
        /// 讀取記錄檔
        /// </summary>
        public virtual void LoadLocalUpdate2()
        {
            AddLog("LoadLocalUpdate2");
            // When update2.dat is missing the list stays empty, so CompareListDownload will mark
            // every remote entry for download.
            _List2 = new List<update2>();

            string localfile = Path.Combine(_SavePath, _UPDATE2);

            if (File.Exists(localfile))
            {
                // Disposing the StreamReader closes this stream as well; the later Close call has
                // no further effect.
                FileStream fs = File.OpenRead(localfile);
                using (StreamReader sr = new StreamReader(fs))
                {
                    string checkcode = string.Empty;
                    int safecount = 0;
                    while (true)
                    {
                        safecount++;
                        // Same 9999-line cap as the remote list reader.
                        if (safecount >= 10000) { break; }
                        string l = sr.ReadLine();
                        if (l != null)
                        {
                            if (checkcode == string.Empty)
                            {
                                // A record file without the marker first line yields an empty
                                // list.
                                if (l == HttpDownload._CheckCode)
                                    checkcode = l;
                                else
                                    break;
                            }
                            else
                            {
                                update2 o = new update2();

                                // Fields are read in the order SaveLocalUpdate2 writes them: local
                                // name, md5, size.
                                string[] s = l.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                if (s.Length < 2)
                                {
                                    continue;
                                }

                                o.localfilename = s[0];
                                o.md5 = s[1];
                                o.filesize = (int)Convert.ToInt32(s[2]);

                                _List2.Add(o);
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                fs.Close();
            }
        }

        /// <summary>
        /// 存 update2.dat
        /// </summary>
        public virtual void SaveLocalUpdate2(List<update2> list2)
        {
            // Rewrites the record from scratch: the marker line, then one line per entry.
            string localfile = Path.Combine(_SavePath, _UPDATE2);

            if (File.Exists(localfile))
            {
                File.Delete(localfile);
            }

            FileStream fs = new FileStream(localfile, FileMode.Create);
            using (StreamWriter sw = new StreamWriter(fs))
            {
                sw.WriteLine(_CheckCode);

                foreach (update2 o in list2)
                {
                    // The name is padded to 40 characters and five spaces separate the fields; the
                    // reader splits on runs of spaces, so the padding disappears on load.
                    string theLine = string.Format("{0}     {1}     {2}", o.localfilename.PadRight(40), o.md5, o.filesize);
                    sw.WriteLine(theLine);
                }
            }
            fs.Close();
        }

        public void AddStrToUpdate2(string text)
        {
            string localfile = Path.Combine(_SavePath, _UPDATE2);

            // The second argument true means append mode, and a missing file is created.
            using (StreamWriter sw=new StreamWriter(localfile,true))
            {
                sw.WriteLine(text);                
            }
        }

        public void AddStrToUpdate4(string text)
        {
            string localfile = Path.Combine(_SavePath, _UPDATE4);

            // Without the append flag the file is overwritten, so it holds only the latest line.
            using (StreamWriter sw = new StreamWriter(localfile))
            {
                sw.WriteLine(text);
            }
        }

        public string GetStrFormUpdate4()
        {
            // Returns the first line of update4.dat, or an empty string when the file does not
            // exist.
            string localfile = Path.Combine(_SavePath, _UPDATE4);

            if (File.Exists(localfile))
            {
                using (StreamReader sr = new StreamReader(localfile))
                {
                    return sr.ReadLine();
                }
            }
            return string.Empty;
        }
        #endregion

        #region #比較檔案是否要下載
        /// <summary>
        /// 檔案比對 來決定下載的列表
        /// </summary>
        public virtual void CompareListDownload()
        {
            AddLog("CompareListDownload");

            
            // _List2 and _List3 must already be loaded; a null list throws when its Count is read.
            _NeedDLList = new List<update3>();
                        
            // The old records move to a local list, and _List2 is rebuilt to hold only remote
            // entries whose local copy matches.
            List<update2> list = _List2;
            _List2 = new List<update2>();

            _TotalNeedDownload = 0;
            
            // The indexer overwrites, so with a duplicate name the later index wins, e.g. entries
            // at 2 and 5 with the same name map to 5.
            Dictionary<string, int> lookup_List2 = new Dictionary<string, int>();
            for (int i = 0; i < list.Count; i++)
            {
                // 怕有相同的檔名在清單裡   所以ContainsKey 不得行   只好使用少次數的。

                lookup_List2[list[i].localfilename] = i;
            }

            //比對
            foreach (update3 o in _List3)
            {
                update2 i2 = new update2();

                i2.localfilename = o.localfilename;
                i2.md5 = o.md5;
                i2.filesize = o.filesize;
                
                // Added for every entry before the comparison, so it counts files that will not be
                // downloaded too.
                _TotalNeedDownload += o.filesize;

                int find = 0;
                // A file is downloaded when its name is not in the old record or its md5 differs
                // by ordinal comparison. For example, a local a.bin with md5 x and a remote a.bin
                // with md5 y is queued and left out of _List2.
                if (lookup_List2.TryGetValue(i2.localfilename, out find))
                {
                    if (!list[find].md5.Equals(i2.md5))
                    {
                        find = -1;
                    }
                    else
                    {
                        _List2.Add(i2);
                    }
                }
                else
                {
                    find = -1;
                }

                if (find == -1)
                {
                    //需要下載
                    _NeedDLList.Add(o);
                }
            }

            // Subscribers receive the list that DownloadAddList will fetch.
            if (_OnGetDownloadList != null)
            {
                _OnGetDownloadList(this, _NeedDLList);
            }

            // When the remote list is empty (skipped, failed marker check or no entries), the old
            // record is written back unchanged so it is not wiped. Otherwise only matched entries
            // are kept until downloads append the rest.
            if (_List3.Count != 0)
            {
                SaveLocalUpdate2(_List2);
            }
            else
            {
                SaveLocalUpdate2(list);
            }
        }

        #endregion


        #region Copy File
        /// <summary>
        /// Strips a path's root. Empty input gives empty, a relative path comes back unchanged,
        /// "/a/b" gives "a/b", and "C:\a" recurses on "\a" to give "a". A single rooted character,
        /// or any other rooted form, gives empty.
        /// </summary>
        public static String GetCombinedPath(String path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return String.Empty;
            }

            if (!Path.IsPathRooted(path))
            {
                return path;
            }

            // Check path length here to avoid getting an empty string
            // when path has two characters like "C:".
            if (path.Length == 1)
            {
                return String.Empty;
            }

            if ((path[0] == Path.DirectorySeparatorChar) || (path[0] == Path.AltDirectorySeparatorChar))
            {
                return path.Substring(1);
            }

            if (path[1] == Path.VolumeSeparatorChar)
            {
                return GetCombinedPath(path.Substring(2));
            }

            return String.Empty;
        }

        /// <summary>
        /// Copies in 8 KB blocks from the input's current position until Read returns 0; it neither
        /// rewinds nor closes either stream.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[8 * 1024];
            int len;

            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, len);
            }
        }
        #endregion

        #region SaveUpdateFile
        /// <summary>
        /// 把下載的檔案   存成想要的模式
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="dl"></param>
        protected virtual void SaveUpdateFile(Stream ms, DownInfo dl)
        {
            // A failed download writes nothing and adds no record.
            if (dl.IsRight)
            {
                // The stream still sits at the end of the download, so it is rewound before being
                // copied.
                ms.Seek(0, SeekOrigin.Begin);

                // "E" content is decompressed before it is written, and "O" content is written as
                // is. "C", or any other kind, writes no file but still falls through to the record
                // below.
                switch (dl.update3.kind)
                {
                    case "E":
                        {
                            string localfilename = GetLocalSavePath(dl.update3.localfilename);
                            // GetLocalSavePath returns null for names that resolve outside the
                            // save directory; those are logged and neither written nor recorded.
                            if (localfilename == null)
                            {
                                AddLog(string.Format("[Error] httpdownload invalid local file name {0}", dl.update3.localfilename));
                                return;
                            }

                            if (File.Exists(localfilename))
                            {
                                File.Delete(localfilename);
                            }

                            string fname = System.IO.Path.GetDirectoryName(localfilename);

                            if (!fname.Equals(string.Empty))
                            {
                                System.IO.Directory.CreateDirectory(fname);
                            }


                            // The cast throws InvalidCastException if DecompressStream returns
                            // anything other than a MemoryStream.
                            MemoryStream mms = (MemoryStream)EngineTools.DecompressStream(ms);

                            FileStream dstfs = new FileStream(localfilename, FileMode.Create);
                            // WriteTo writes the whole buffer whatever the current position is.
                            mms.WriteTo(dstfs);
                            dstfs.Close();
                            mms.Close();
                            
                            break;
                        }
                    case "O":
                        {
                            string localfilename2 = GetLocalSavePath(dl.update3.localfilename);
                            if (localfilename2 == null)
                            {
                                AddLog(string.Format("[Error] httpdownload invalid local file name {0}", dl.update3.localfilename));
                                return;
                            }

                            if (File.Exists(localfilename2))
                            {
                                File.Delete(localfilename2);
                            }

                            var pathlocal = Path.GetDirectoryName(localfilename2);
                            if (!pathlocal.Equals(string.Empty) && !Directory.Exists(pathlocal))
                            {
                                Directory.CreateDirectory(pathlocal);
                            }

                            FileStream dstfs = new FileStream(localfilename2, FileMode.Create);
                            HttpDownload.CopyStream(ms, dstfs);
                            dstfs.Close();
                            break;
                        }                    
                    case "C":
                        {
                            break;
                        }
                }

                // The record gets only the name and md5; filesize is not set here.
                _List2.Add(new update2() { localfilename = dl.update3.localfilename ,  md5 = dl.update3.md5 });
            }
        }

        private string GetLocalSavePath(string localfilename)
        {
            // Backslashes become forward slashes before the name is combined with the save
            // directory and resolved.
            string path = Path.Combine(_SavePath, localfilename.Replace("\\", "/"));
            // A trailing separator is added to the root so that "/data2/x" does not pass as lying
            // inside "/data".
            string root = Path.GetFullPath(string.IsNullOrEmpty(_SavePath) ? "." : _SavePath);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            // Returns the combined path, not the full one, only when the resolved path starts with
            // the root by ordinal comparison. For a save directory of "/data", "sub\a.bin" gives
            // "/data/sub/a.bin", while "../x" resolves to "/x" and gives null.
            return full.StartsWith(root, StringComparison.Ordinal) ? path : null;
        }

        #endregion

        #region #一個AssetKit封包開始下載
        /// <summary>
        /// 一個AssetKit封包開始下載
        /// </summary>
        public virtual IEnumerator DownloadAddList()
        {
            #region dl
            string tmpFile = Path.Combine(this._SavePath, _TMPUPDATE4);

            // _NeedDLList must have been built by CompareListDownload first, or this throws on a
            // null list.
            if (this._NeedDLList.Count > 0)
            {
                bool _frist = true;
                foreach (update3 o in this._NeedDLList)
                {
                    GC.Collect();

                    DownInfo dl = new DownInfo();

                    dl.update3 = o;
                    dl.nowszie = 0;
                    dl.urlFile = this._Url + dl.update3.urlfilename;


                    // Resume applies only when the temp file survived and update4.dat still names
                    // this exact raw list line, meaning the same entry was interrupted earlier.
                    if (_frist && File.Exists(tmpFile))
                    {
                        string _src = this.GetStrFormUpdate4();
                        if (_src.Equals(o.srcstr))
                        {
                            dl.resume = true;
                        }
                    }
                    
                    // Recorded before the transfer, so an interrupted run can be recognised on the
                    // next pass.
                    this.AddStrToUpdate4(dl.update3.srcstr);
                    
                    // A temp file left by some other entry is removed so the download starts
                    // empty.
                    if (!dl.resume && File.Exists(tmpFile))
                    {
                        File.Delete(tmpFile);
                    }

                    // OpenOrCreate keeps any existing bytes for resume; DownLoadFile sets the
                    // write position.
                    using (FileStream ms = new FileStream(tmpFile, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        if (_OnCoroutine != null)
                        {
                            yield return _OnCoroutine(DownLoadFile(dl, ms));
                        }
                        else
                        {
                            IEnumerator iterator = DownLoadFile(dl, ms);
                            while (iterator.MoveNext())
                            {
                                yield return iterator.Current;
                            }
                        }

                        // The file is written out from the temp stream while it is still open.
                        this.SaveUpdateFile(ms, dl);

                        ms.Close();
                    }

                    // On success the entry is appended to update2.dat and the temp file is
                    // removed.
                    if (dl.IsRight)
                    {
                        string theLine = string.Format(
                            "{0}     {1}     {2}",
                            o.localfilename.PadRight(40)
                            ,o.md5
                            ,o.filesize);
                        
                        this.AddStrToUpdate2(theLine);
                        File.Delete(tmpFile);
                    }
                    else
                    {
                        // On failure the temp file is deleted too, so only an interrupted process
                        // leaves bytes to resume. OnError is raised and the remaining entries are
                        // abandoned.
                        File.Delete(tmpFile);
                        if (this._OnError != null)
                        {
                            this._OnError(this, dl);
                        }
                        yield break;
                    }
                }
                
                // Reached only when every queued file succeeded.
                if (_OnClearTryNum != null)
                {
                    this._OnClearTryNum(this, null);
                }

            }

            // Raised even when nothing needed downloading, but never after a failure.
            if (_OnGetDownloadListEnd != null)
            {
                this._OnGetDownloadListEnd(this, null);
            }
            #endregion

        }
        #endregion

        #region #Download Kernel
        /// <summary>
        /// 下載最核心的地方
        /// </summary>
        /// <param name="dl"></param>
        /// <param name="ms"></param>
        public virtual IEnumerator DownLoadFile(DownInfo dl, Stream ms)
        {
            WebAsync _wa = null;
            IEnumerator iterator = null;

            #region fileSize = 0時   取kernel檔案的 filesize
            // A zero size triggers a size query. Errors increase count from 0 to 3, and an error
            // with count at 3 stops, so four attempts are made in all before giving up without
            // logging.
            if (dl.update3.filesize == 0)
            {
                int count = 0;
                while (true)
                {
                    _wa = new WebAsync();
                    iterator = _wa.GetUrlFileSize(dl.urlFile);
                    while (iterator.MoveNext())
                    {
                        yield return iterator.Current;
                    }
                    if (_wa.requestState.e != null)
                    {
                        if (count == 3)
                        {
                            yield break;
                        }
                        else
                        {
                            count++;
                        }

                        // Any exception thrown while logging is swallowed so the retry loop keeps
                        // going.
                        try
                        {
                            AddLog(string.Format("[Error] httpdownload not get filesize from {0}, e = {1}"
                                , dl.update3.urlfilename, _wa.requestState.e.Message));
                        }
                        catch { }
                        continue;
                    }
                    break;
                }

                dl.update3.filesize = _wa.requestState.FileSize;
            }

            // A size that is still zero is logged and nothing is downloaded.
            if (dl.update3.filesize == 0)
            {
                AddLog(string.Format("[Error] httpdownload (filesize = 0) from {0}", dl.update3.urlfilename));
                yield break;
            }
            #endregion

            // 續傳 先取檔案
            if (dl.resume)
            {
                // Resume refetches the last DOWNLOADBUF bytes: a 50000-byte temp file restarts at
                // 9040, and one of 30000 bytes restarts at 0.
                if (ms.Length < DOWNLOADBUF)
                {
                    dl.nowszie = 0;
                }
                else
                {
                    dl.nowszie = (int)ms.Length - DOWNLOADBUF;
                }
            }

            // WebAsync writes from this position; without resume it is whatever nowszie the caller
            // set.
            ms.Position = dl.nowszie;

            _wa = new WebAsync();
            // += on the WebAsync copies the current subscriber lists, so subscriptions made after
            // this point do not reach this transfer.
            _wa.OnHttpDownloadStart += this._OnHttpDownloadStart;
            _wa.OnHttpDownloadding += this._OnHttpDownloadding;
            _wa.OnHttpDownloadEnd += this._OnHttpDownloadEnd;
            iterator = _wa.DownloadFile(dl, ms);
            while (iterator.MoveNext())
            {
                yield return iterator.Current;
            }
            // Errors are only logged here; callers rely on dl.IsRight to detect failure.
            if (_wa.requestState.e != null)
            {
                AddLog(string.Format("[Error] httpdownload not downfile from {0} , e = {1}"
                    , dl.update3.urlfilename, _wa.requestState.e.Message));
                yield break;
            }
        }
        #endregion

    }
}
