/*
 * Loads particle prefabs from the encrypted asset bundles under Assetbundle/Effect/ into a
 * name-keyed cache and hands out copies on request. CountProgress must run first: it lists the
 * .dat files and creates the ProgressData that LoadAllParticle_FromLocal advances one step per
 * file. The count therefore reaches Maximum when the loop ends. GetParticle instantiates from the
 * cache that this coroutine fills.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ParticleManage : IGameReStart, IProgress
{
    private static ParticleManage _Instance;

    #region singleton

    private ParticleManage()
    {
        _ParticleList = new Dictionary<string, GameObject>();
        _ParticlematList = new Dictionary<string, Material>();
    }

    public static ParticleManage Instance
    {
        get
        {
            if (_Instance == null)

                _Instance = new ParticleManage();
            return _Instance;
        }
    }

    #endregion singleton

    #region Define

    /// <summary>
    /// Maps each prefab's own name to the loaded prefab.
    /// </summary>
    private Dictionary<string, GameObject> _ParticleList;
    private Dictionary<string, Material> _ParticlematList;

    #endregion Define

    public void GameReStart()
    {
    }

    private string[] _fullPathNames;

    #region IProgress
    ProgressData _progressData;
    public void CountProgress()
    {
        this._fullPathNames = GlobalFunction.GetAssetNamesFormDir("Assetbundle/Effect/", "*.dat");

        this._progressData = new ProgressData();
        this._progressData.Maximum = this._fullPathNames.Length;
    }
    #endregion IProgress

    #region Update Progress
    public IEnumerator LoadAllParticle_FromLocal()
    {
        List<AssetBundle> tempbundle = new List<AssetBundle>();

        this._progressData.PrefixText = "載入中";

        for (int i = 0; i < this._fullPathNames.Length; ++i)
        {
            this._progressData.ProgressText = Path.GetFileName(this._fullPathNames[i]);

            string filename = "file:///" + this._fullPathNames[i];
            #region www
            var node = new LanmeLor.Download.WWWStream.node()
            {
                url = filename,
            };

            // The stream coroutine is awaited, and then the loop waits on fixed updates until node
            // reports that it is done.
            yield return Main.MainCoroutine(LanmeLor.Download.WWWStream.RunWWWStream(node));

            while (!node.isDone)
            {
                yield return new WaitForFixedUpdate();
            }

            var www = node.buff;
            #endregion

            #region www
            var buff = www;

            #endregion
            // Bytes are decrypted before CreateFromMemory, which loads asynchronously and so needs
            // its own wait.
            buff = LanmeLor.Memory.EngineTools.DecryptionBytes(buff);
            var bundle = AssetBundle.CreateFromMemory(buff);
            while (!bundle.isDone)
            {
                yield return new WaitForFixedUpdate();
            }
            buff = null;

            // Each branch calls PerformStep exactly once per file, so skipped files still count
            // toward Maximum.
            if (bundle.assetBundle == null) { _progressData.PerformStep(); continue; }

            var Go = bundle.assetBundle.mainAsset as GameObject;
            // A bundle whose main asset is not a GameObject stays loaded until the loop ends and
            // is unloaded then.
            if (Go == null) { tempbundle.Add(bundle.assetBundle); _progressData.PerformStep(); continue; }

            // Unload(false) frees the bundle but keeps the loaded prefab, which the cache still
            // references.
            bundle.assetBundle.Unload(false);
            bundle = null;
            if (Go == null) { _progressData.PerformStep(); continue; }

            // On a duplicate name the first prefab stays cached and the later one is only logged.
            if (!_ParticleList.ContainsKey(Go.name))
                _ParticleList.Add(Go.name, Go);
            else
                Debug.LogError(Go.name + "Particle名稱重複");
            _progressData.PerformStep();
        }
        foreach (var kept in tempbundle)
            kept.Unload(false);
        this._fullPathNames = null;

        // Once every file is processed and the path list is dropped, unused assets and garbage are
        // released.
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

    public GameObject GetParticle(string ParticleName)
    {
        if (_ParticleList.ContainsKey(ParticleName))
        {
            // Each call returns a new instance; a missing name logs an error and returns null.
            return GameObject.Instantiate(_ParticleList[ParticleName]) as GameObject;
        }
        Debug.LogError(" 沒有Particle " + ParticleName);
        return null;
    }
}
