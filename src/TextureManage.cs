/*
 * Keeps loaded UI atlases in two lookups, atlas name to atlas and sprite name to atlas name, so a
 * sprite can be resolved by its name alone. CountProgress must run first: it lists the .dat
 * bundles under Assetbundle/Atlas/ and sizes the progress counter. The coroutine
 * LoadAllAtlas_FromLocal then advances that counter once per file while it reads, decrypts,
 * unpacks and registers each atlas. AddAtlas registers atlases obtained elsewhere, ReleaseAtlas
 * drops one together with its sprite entries, and the Get methods log an error and return null
 * when a name is missing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LanmeLor.Memory;
using LanmeLor.Download;

/// <summary>
/// 貼圖下載管理
/// </summary>
public class TextureManage : IGameReStart, IProgress
{
    #region FiledAndProperty
    /// <summary>
    /// Created lazily on the first Instance access; the constructor is private, so this is the only
    /// instance.
    /// </summary>
    private static TextureManage s_Instance;
    private Dictionary<string, UIAtlas> _AtlasList;
    /// <summary>
    /// key:貼圖tag value:Atlas名稱
    /// </summary>
    private Dictionary<string, string> _TextureAtlasList;

    private string[] _fullPathNames;
	private ProgressData _progressData;

    private TextureManage()
    {
        _AtlasList = new Dictionary<string, UIAtlas>();
        _TextureAtlasList = new Dictionary<string, string>();
    }
    /// <summary>
    /// 全局單例
    /// </summary>
    public static TextureManage Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new TextureManage();
            return s_Instance;
        }
    }
	#endregion
	#region Function

    public void GameReStart()
    {

    }
	/// <summary>
	/// 更新狀態計數使用
	/// </summary>
	public void CountProgress()
	{
		_fullPathNames = GlobalFunction.GetAssetNamesFormDir("Assetbundle/Atlas/", "*.dat");
		_progressData = new ProgressData();
		_progressData.Maximum = _fullPathNames.Length;
	}
	
	public IEnumerator LoadAllAtlas_FromLocal()
    {		
        _progressData.PrefixText = "載入中";

	    for (int i = 0; i < _fullPathNames.Length; ++i)
        {
			_progressData.ProgressText = System.IO.Path.GetFileName(_fullPathNames[i]);
			var filename = "file:///" + _fullPathNames[i];						

			var node = new WWWStream.node();
			node.url = filename;
			yield return Main.MainCoroutine(WWWStream.RunWWWStream(node));
			while (!node.isDone)
			{
				yield return new WaitForFixedUpdate();
			}

			byte[] buff = node.buff;
			// The bytes are decrypted before Unity builds a bundle from memory, and that request
			// is also polled until done.
			buff = EngineTools.DecryptionBytes(buff);
			AssetBundleCreateRequest bundle = AssetBundle.CreateFromMemory(buff);	
			while (!bundle.isDone)
            {
				yield return new WaitForFixedUpdate();
            }
			buff = null;
			// Every path through an iteration calls PerformStep exactly once, so the counter
			// reaches Maximum when all files are processed.
			if (bundle.assetBundle == null)
            {
				_progressData.PerformStep();				
				continue;
			}

			GameObject Go = bundle.assetBundle.mainAsset as GameObject;						
			if (Go != null)
			{				
				// Unload(false) releases the bundle but keeps the loaded atlas object and its
				// assets usable.
				bundle.assetBundle.Unload(false);
				bundle = null;
				UIAtlas Atlas = Go.GetComponent<UIAtlas>();					
				if (Atlas == null)
				{					
					_progressData.PerformStep();				
					continue;
				}
				// Reassigns the material's shader with the one found under the same name in the
				// running build; if none is found, the bundled shader stays.
				Shader SD = Shader.Find(Atlas.spriteMaterial.shader.name);
				if (SD != null)
				{
					Atlas.spriteMaterial.shader = SD;
				}
				for (int j = 0; j < Atlas.spriteList.Count; j++)
				{
					// On a duplicate sprite name the first atlas keeps the mapping and the clash
					// is logged.
					if (_TextureAtlasList.ContainsKey(Atlas.spriteList[j].name) == false)
					{
						_TextureAtlasList.Add(Atlas.spriteList[j].name, Atlas.name);							
					}
					else
					{
						Debug.LogError(Atlas.spriteList[j].name + " 貼圖名稱重複在Atlas " + Atlas.name + " 與 " + _TextureAtlasList[Atlas.spriteList[j].name]);
					}
				}
					
				if (_AtlasList.ContainsKey(Atlas.name) == false)
				{
					_AtlasList.Add(Atlas.name, Atlas);						
				}
				else
				{
					Debug.LogError(Atlas.name + " Atlas名稱重複");
				}

				_progressData.PerformStep();
				continue;
			}		
			_progressData.PerformStep();
        }
		

		// The path list is dropped after the loop, so CountProgress must run again before another
		// load.
		_fullPathNames = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
    }

    /// <summary>
    /// 增加Atlas，主要由外部手動下載資源使用，預設在編輯場景時使用
    /// </summary>
    /// <param name="atlas"></param>
    public bool AddAtlas(UIAtlas atlas)
    {
        if (atlas == null)
        {
            return false;
        }
        if (_AtlasList.ContainsKey(atlas.name))
        {
            return false;
        }
        foreach(var sprite in atlas.spriteList)
        {
            if (sprite == null)
                continue;
            // A sprite name that is already mapped keeps its earlier atlas without any log, unlike
            // the bulk load.
            if (_TextureAtlasList.ContainsKey(sprite.name))
            {                
                continue;
            }
            _TextureAtlasList.Add(sprite.name, atlas.name);
        }
        _AtlasList.Add(atlas.name, atlas);

        return true;
    }

    public UIAtlas GetAtlas(string AtlasName)
    {
        if (_AtlasList.ContainsKey(AtlasName))
        {
            return _AtlasList[AtlasName];
        }
        Debug.LogError(" 沒有Atlas " + AtlasName);
        return null;
    }

    /// <summary>
    /// 依據貼圖名稱取得Atlas
    /// </summary>
    /// <param name="TextureName"></param>
    /// <returns></returns>
    public UIAtlas GetAtlasFromTexture(string TextureName)
    {
        // Looks up in two steps: sprite name to atlas name, then atlas name to atlas. The two
        // error messages tell an unknown sprite apart from a sprite whose atlas is not registered.
        if (_TextureAtlasList.ContainsKey(TextureName))
        {
            if (_AtlasList.ContainsKey(_TextureAtlasList[TextureName]))
            {
                return _AtlasList[_TextureAtlasList[TextureName]];
            }
            Debug.LogError(TextureName + " 沒有Atlas " + _TextureAtlasList[TextureName]);
            return null;
        }
        Debug.LogError(TextureName + " 沒有貼圖");
        return null;
    }

    /// <summary>
    /// Removes the atlas's sprite entries and the atlas itself, then asks Unity to unload unused
    /// assets. An unknown name only triggers the unload.
    /// </summary>
    public void ReleaseAtlas(string AtlasName)
    {
        if (_AtlasList.ContainsKey(AtlasName))
        {
            if (_AtlasList[AtlasName] != null)
            {
                foreach (var sprite in _AtlasList[AtlasName].spriteList)
                {
                    if (_TextureAtlasList.ContainsKey(sprite.name))
                    {
                        _TextureAtlasList.Remove(sprite.name);
                    }
                }
            }
            _AtlasList.Remove(AtlasName);
        }
        Resources.UnloadUnusedAssets();
    }

	/// <summary>
	/// 更新狀態改變值用
	/// </summary>
	public ProgressData Progress
	{
		get
		{
			return _progressData;
		}
	}
    /// <summary>
    /// 釋放狀態值使用
    /// </summary>
    public void CleanupProgressData()
	{		
		// Afterwards Progress returns null, and the loader cannot run until CountProgress creates
		// new data.
		_progressData = null;
	}
    #endregion
}
