/*
 * Drives the client's update download on top of HttpDownload. The constructor subscribes this
 * class's handlers to the base class events, and Instance lazily creates one shared object whose
 * base URL comes from GetFtpUrl. Update runs the base steps in order: DownloadUpdate3,
 * LoadLocalUpdate2, CompareListDownload, then DownloadAddList. The handlers build a ProgressData
 * and register it with the FTP progress display through GlobalFunction, first for the list file
 * and then for the whole file set. DoError steps from automatic retries to a retry dialog and then
 * to a restart message, using counters and retryType that ManualTryAgain, ClearTryNum and
 * DoGetDownloadListEnd also read or reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Principal;
using UnityEngine;
using LanmeLor.Memory;
using LanmeLor.Download;



//---------------------------
public class DownloadManage:HttpDownload,IGameReStart,IProgress
{
    /// <summary>
    /// Exposes the current ProgressData to IProgress consumers; it is null after
    /// CleanupProgressData until a handler creates a new one.
    /// </summary>
    public ProgressData Progress { get { return _progressData; } }
    public void CleanupProgressData() { _progressData = null; }
    /// <summary>
    /// Does nothing; the value is advanced by the download event handlers instead.
    /// </summary>
    public void CountProgress() { }

	/// <summary>
	/// Retries the player confirmed through the error dialog; only ClearTryNum sets it back to
	/// zero.
	/// </summary>
	int _ManualTryAgainNum;
	/// <summary>
	/// Automatic retries since the last manual retry or ClearTryNum; DoError stops retrying
	/// automatically at 3.
	/// </summary>
	int _AutoTryAgainNum;
    /// <summary>
    /// While this is not Normal, DoGetDownloadListEnd returns without its finishing work.
    /// </summary>
    eRetryType retryType = eRetryType.Normal;

    public DownloadManage(string url, HttpLogEvent logevent)
        : base(url,GlobalFunction.GetpersistentDataPath(), logevent)
    {

        this.OnStartDownloadList += new eventHandler(DoStartDownloadList);        //開始下載更新檔
        this.OnEndDownloadList += new eventHandler(DoEndDownloadList);            //結束下載更新檔
        this.OnHttpDownloadStart += new eventHandler(DoHttpDownloadStart);        
        this.OnHttpDownloadding += new eventHandler(DoHttpDownloadding);          
        this.OnHttpDownloadEnd += new eventHandler(DoHttpDownloadEnd);            
        this.OnGetDownloadList += new eventHandler(DoGetDownloadList);            //取得下載列表
        this.OnGetDownloadListEnd += new eventHandler(DoGetDownloadListEnd);      //完成下載列表
        this.OnError += new eventHandler(DoError);                                //錯誤
        this.OnClearTryNum +=new eventHandler(ClearTryNum);
        // Coroutines started by the base class run on Main.Instance.
        this.OnCoroutine += Main.Instance.StartCoroutine;                         
    }
    static DownloadManage _Instance;
    /// <summary>
    /// Only the first call's arguments matter; later calls return the same object whatever url or
    /// logevent they pass.
    /// </summary>
    public static DownloadManage Instance(string url, HttpLogEvent logevent)
    {
        if(_Instance==null)
        {            
            string ftpUrl = GetFtpUrl(url);            
            _Instance = new DownloadManage(ftpUrl, logevent);            
        }
        return _Instance;
    }

    ProgressData _progressData;
    public void GameReStart()
    {

    }

    /// <summary>
    /// Plain concatenation, so url must already end with a separator: "X/" with client version
    /// "1.0" gives "X/Android/1.0/".
    /// </summary>
    public static string GetFtpUrl(string url)
    {
        return string.Format("{0}{1}{2}/", url, "Android/", GlobalFunction.GetClientVer());
    }

    /// <summary>
    /// Both coroutines are yielded, so the list download finishes before the local list is loaded
    /// and compared, and the compare finishes before the added files are downloaded.
    /// </summary>
    public IEnumerator Update()
    {
        yield return Main.Instance.StartCoroutine(DownloadUpdate3());
        LoadLocalUpdate2();
        CompareListDownload();
        yield return Main.Instance.StartCoroutine(DownloadAddList());
    }

    #region 虛擬函式實現

    #region 下載 Count記數
    void DoStartDownloadList(object Sender, object e)
    {
        AddLog("Strat Download Update3.dat");
    }
    void DoEndDownloadList(object Sender, object e)
    {
        AddLog("End Download Update3.dat");
    }
    /// <summary>
    /// 取得下載清單
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    void DoGetDownloadList(object Sender, object e)
    {
        AddLog("Get DownloadList");

        HttpDownload httpDownload=(HttpDownload)Sender;
        List<update3> downloadList = (List<update3>)e;
        // An empty list leaves _progressData and the progress display unchanged.
        if (downloadList.Count > 0)
        {
            _progressData = new ProgressData();
            // Value starts at the total minus the sizes of the listed files: total 1000 with
            // listed files of 300 and 200 gives Value 500 of Maximum 1000.
            _progressData.Maximum = httpDownload.TotalNeedDownload;
            _progressData.Value = httpDownload.TotalNeedDownload;
            foreach (update3 u3 in downloadList)
            {
                _progressData.Value -= u3.filesize;
            }
            
		    GlobalFunction.FTP_EnqueueProgress(this);
		    GlobalFunction.FTP_StartProgress();		    		  
		    
        }


    }
    /// <summary>
    /// 對列清單結束
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    void DoGetDownloadListEnd(object Sender, object e)
    {
        // During an automatic or manual retry this returns early, so the progress entry stays
        // registered and GameStatus is not moved to DownloadFinish.
        if (retryType != eRetryType.Normal)
            return;
        AddLog("DoGetDownloadListEnd");
        CleanupProgressData();
        GlobalFunction.FTP_RemoveProgress(this);
        GlobalFunction.FTP_ResetProgress();
        // Only a Download status becomes DownloadFinish; any other status is left as it is.
        if (Main.GameStatus == EGameStatus.Download)
        {
            Main.GameStatus = EGameStatus.DownloadFinish;
        }
    }
    void DoHttpDownloadStart(object Sender, object e)
    {
        DownInfo info = (DownInfo)e;
        // Only the _UPDATE3 file gets its own progress entry, sized to that file; starts of other
        // files don't replace the current ProgressData.
        if (info.update3.urlfilename == _UPDATE3) {
            string log = string.Format("DoHttpDownloadding {0}", info.update3.urlfilename);
            AddLog(log);
            _progressData = new ProgressData();
            _progressData.Value = 0;
            _progressData.Maximum = info.update3.filesize;
            GlobalFunction.FTP_EnqueueProgress(this);
            GlobalFunction.FTP_StartProgress();
        }
    }
    /// <summary>
    /// 下載中
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    void DoHttpDownloadding(object Sender, object e)
    {        
        if (e is DownInfo)
        {
            DownInfo DI=(DownInfo)e;
            // Adds each chunk size and clamps at Maximum so the bar can't pass full. _progressData
            // must already exist, created by DoGetDownloadList or DoHttpDownloadStart.
            _progressData.Value += DI.addsize;
            if (_progressData.Value > _progressData.Maximum)
            {
                _progressData.Value = _progressData.Maximum;
            }
        }
    }
    /// <summary>
    /// 下載完成
    /// </summary>
    /// <param name="Sender"></param>
    /// <param name="e"></param>
    void DoHttpDownloadEnd(object Sender, object e)
    {
        if (e is DownInfo)
        {
            DownInfo DI = (DownInfo)e;
            // Removes the progress entry that DoHttpDownloadStart created for the _UPDATE3 file.
            if (DI.update3.urlfilename == _UPDATE3)
            {
                AddLog("DoHttpDownloadEnd");
                CleanupProgressData();
                GlobalFunction.FTP_RemoveProgress(this);
                GlobalFunction.FTP_ResetProgress();                
            }
        }
    }
	#endregion
	
	/// <summary>
	/// 錯誤尋問是否需要重試
	/// </summary>
	/// <param name="Sender"></param>
	/// <param name="e"></param>
    void DoError(object Sender, object e)
    {

        if (e is DownInfo)
        {
            DownInfo DI = (DownInfo)e;
            if (!DI.IsRight)
            {
                //if try three times, not success, show  error page1.
                if (_AutoTryAgainNum < 3)
                {
                    retryType = eRetryType.Auto;
                    _AutoTryAgainNum++;
                    AddLog("Auto Try Download" + " Count:" + _AutoTryAgainNum);
                    Main.ReTryDownload();
                    // Returning skips setting DownloadError, so the retry can proceed.
                    return;
                }

                if (_ManualTryAgainNum < 3)
                {
                    retryType = eRetryType.Manual;
                    string log = string.Format("網路不良.\n 請再試一次.", DI.update3.localfilename);
                    AddLog("Manual Try Download" + " Count:" + _ManualTryAgainNum);
                    GlobalFunction.ShowDownloadError(log, "資料下載錯誤", ManualTryAgain);
                    return;
                }
                //讓使用者手動重新啟動                
                else
                {
                    string log = string.Format("資料 {0} 下載錯誤\n 請重新啟動遊戲.", DI.update3.localfilename);
                    GlobalFunction.ShowDownloadError(log, "資料下載錯誤");
                }
                

            }
        }
        // Reached when e is not a DownInfo, when DI.IsRight is true, or when both retry budgets
        // are used up.
        Main.GameStatus = EGameStatus.DownloadError;
    }
    void ManualTryAgain(object Sender, object e)
    {
        // Only a UIButtonDelegate sender counts as a button press; anything else returns without
        // retrying.
        if (Sender == null) return;
        UIButtonDelegate UBD = Sender as UIButtonDelegate;
        if (UBD == null)
            return;
        // Zeroing the automatic count gives this manual attempt a fresh set of three automatic
        // retries.
        _AutoTryAgainNum = 0;
        _ManualTryAgainNum++;
        Main.ReTryDownload();
    }

    /// <summary>
    /// Called through OnClearTryNum; setting retryType back to Normal lets DoGetDownloadListEnd
    /// finish normally again.
    /// </summary>
    public void ClearTryNum(object Sender, object e)
    {
        _AutoTryAgainNum = 0;
        _ManualTryAgainNum = 0;
        retryType = eRetryType.Normal;
    }

    public enum eRetryType
    {
        Normal,
        Auto,
        Manual
    }

    #endregion
}
