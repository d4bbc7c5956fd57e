using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads every .dat bundle under Assetbundle/Sound/ and keeps each bundle's AudioClip by name.
/// Effect sounds are named "S" and their number (the table ids, such as DataInfo.AtkSound or
/// "S12" in GuildSkillData.Sound); music and jingles by the names below. Sounds asked for during a
/// tick are played by Update, each sound once per tick however many units asked for it.
/// </summary>
public class SoundManage : IGameReStart, IProgress
{
    private static SoundManage _Instance;

    #region singleton

    private SoundManage()
    {
        _SoundList = new Dictionary<string, AudioClip>();
        _WaitPlayList = new List<SoundNode>();

        GameObject obj = new GameObject("SoundManage");
        Object.DontDestroyOnLoad(obj);
        _BGMSource = obj.AddComponent<AudioSource>();
        _BGMSource.loop = true;
        _SESource = obj.AddComponent<AudioSource>();
        _SESource.loop = false;
    }

    public static SoundManage Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new SoundManage();
            return _Instance;
        }
    }

    #endregion singleton

    #region Define

    private const string BGM_MAIN = "BGM_Main";         //主城音樂
    private const string BGM_BATTLE = "BGM_Battle";     //戰鬥音樂
    private const string BGM_BOSS = "BGM_Boss";         //Boss音樂
    private const string SOUND_WIN = "Win";             //勝利
    private const string SOUND_LOSE = "Lose";           //失敗
    private const string SOUND_COMBO = "Combo";         //連擊

    private struct SoundNode
    {
        public string Name;
        public float Volume;
        public float PlayTime;      //Time.time 到了才播
    }

    private Dictionary<string, AudioClip> _SoundList;
    private List<SoundNode> _WaitPlayList;
    private AudioSource _BGMSource;
    private AudioSource _SESource;
    private string _NowBGM = string.Empty;

    #endregion Define

    public void GameReStart()
    {
        StopBGM();
        _WaitPlayList.Clear();
    }

    private string[] _fullPathNames;

    #region IProgress
    ProgressData _progressData;
    /// <summary>
    /// Must run before LoadAllSound_FromLocal, which needs the path list and the progress data.
    /// </summary>
    public void CountProgress()
    {
        this._fullPathNames = GlobalFunction.GetAssetNamesFormDir("Assetbundle/Sound/", "*.dat");

        this._progressData = new ProgressData();
        this._progressData.Maximum = this._fullPathNames.Length;
    }
    #endregion IProgress

    #region Update Progress
    public IEnumerator LoadAllSound_FromLocal()
    {
        this._progressData.PrefixText = "載入中";

        for (int i = 0; i < this._fullPathNames.Length; ++i)
        {
            this._progressData.ProgressText = Path.GetFileName(this._fullPathNames[i]);

            var node = new LanmeLor.Download.WWWStream.node()
            {
                url = "file:///" + this._fullPathNames[i],
            };

            yield return Main.MainCoroutine(LanmeLor.Download.WWWStream.RunWWWStream(node));

            while (!node.isDone)
            {
                yield return new WaitForFixedUpdate();
            }

            var buff = LanmeLor.Memory.EngineTools.DecryptionBytes(node.buff);
            var bundle = AssetBundle.CreateFromMemory(buff);
            while (!bundle.isDone)
            {
                yield return new WaitForFixedUpdate();
            }
            buff = null;

            if (bundle.assetBundle == null) { _progressData.PerformStep(); continue; }

            AudioClip clip = bundle.assetBundle.mainAsset as AudioClip;
            // Unload(false) keeps the loaded clip usable.
            bundle.assetBundle.Unload(false);
            bundle = null;
            if (clip == null) { _progressData.PerformStep(); continue; }

            // The first name wins. A later duplicate is logged and dropped.
            if (!_SoundList.ContainsKey(clip.name))
                _SoundList.Add(clip.name, clip);
            else
                Debug.LogError(clip.name + "Sound名稱重複");
            _progressData.PerformStep();
        }
        this._fullPathNames = null;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    #region IProgress

    public ProgressData Progress
    {
        get { return _progressData; }
    }

    public void CleanupProgressData()
    {
        _progressData = null;
    }

    #endregion IProgress

    #endregion Update Progress

    /// <summary>
    /// Plays the waiting sounds whose time has come. A sound asked for several times in one tick
    /// plays once, at the loudest volume asked.
    /// </summary>
    public void Update()
    {
        if (_WaitPlayList.Count == 0)
            return;

        Dictionary<string, float> playNow = new Dictionary<string, float>();
        for (int i = _WaitPlayList.Count - 1; i >= 0; i--)
        {
            SoundNode node = _WaitPlayList[i];
            if (node.PlayTime > Time.time)
                continue;

            float volume;
            if (!playNow.TryGetValue(node.Name, out volume) || volume < node.Volume)
                playNow[node.Name] = node.Volume;
            _WaitPlayList.RemoveAt(i);
        }

        foreach (KeyValuePair<string, float> item in playNow)
        {
            AudioClip clip;
            if (_SoundList.TryGetValue(item.Key, out clip))
                _SESource.PlayOneShot(clip, item.Value);
        }
    }

    /// <summary>
    /// 播放音效：SoundID is the number of the sound "S" + SoundID. 0 means no sound.
    /// </summary>
    public void PlaySound(ushort SoundID, float Volume = 1f)
    {
        if (SoundID == 0)
            return;
        AddWaitPlay("S" + SoundID, Volume, Time.time);
    }

    /// <summary>
    /// 技能音效：plays the sound Times times in a row, each after the one before has ended.
    /// </summary>
    public void PlaySkillSound(ushort SoundID, byte Times)
    {
        if (SoundID == 0)
            return;

        string name = "S" + SoundID;
        AudioClip clip;
        float length = _SoundList.TryGetValue(name, out clip) ? clip.length : 0f;
        for (int i = 0; i < Times; i++)
        {
            AddWaitPlay(name, 1f, Time.time + length * i);
        }
    }

    public void PlayWinSound()
    {
        StopBGM();
        AddWaitPlay(SOUND_WIN, 1f, Time.time);
    }

    public void PlayLoseSound()
    {
        StopBGM();
        AddWaitPlay(SOUND_LOSE, 1f, Time.time);
    }

    public void PlayComboSound()
    {
        AddWaitPlay(SOUND_COMBO, 1f, Time.time);
    }

    public void PlayMainBGM()
    {
        PlayBGM(BGM_MAIN);
    }

    public void PlayBattleBGM()
    {
        PlayBGM(BGM_BATTLE);
    }

    public void PlayBossBGM()
    {
        PlayBGM(BGM_BOSS);
    }

    public void StopBGM()
    {
        _NowBGM = string.Empty;
        _BGMSource.Stop();
        _BGMSource.clip = null;
    }

    /// <summary>
    /// The music already playing goes on without a restart.
    /// </summary>
    private void PlayBGM(string BGMName)
    {
        if (_NowBGM == BGMName && _BGMSource.isPlaying)
            return;

        AudioClip clip;
        if (!_SoundList.TryGetValue(BGMName, out clip))
        {
            Debug.LogWarning(" 沒有Sound " + BGMName);
            return;
        }

        _NowBGM = BGMName;
        _BGMSource.clip = clip;
        _BGMSource.Play();
    }

    private void AddWaitPlay(string Name, float Volume, float PlayTime)
    {
        SoundNode node = new SoundNode();
        node.Name = Name;
        node.Volume = Volume;
        node.PlayTime = PlayTime;
        _WaitPlayList.Add(node);
    }
}
