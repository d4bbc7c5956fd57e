/*
 * Shows a loading sprite that spins while the network manager is busy. It closes itself, checked
 * every frame, as soon as Main.NetManage.IsBusy is false.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Connecting : UIBase
{
	private const int ROTATESPEED = -270;

	public UISprite Sprite_Connet;

	private static Dictionary<string, int> componentNameMap;

	private void StartComponentLinks()
	{
		MonoBehaviour[] componentsInChildren = base.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			string name = (componentsInChildren[i].gameObject).name;
			if (name != null)
			{
				if (UI_Connecting.componentNameMap == null)
				{
					Dictionary<string, int> strs = new Dictionary<string, int>(1)
					{
						{ "Sprite_Connet", 0 }
					};
					UI_Connecting.componentNameMap = strs;
				}
				int item = 0;
				if (UI_Connecting.componentNameMap.TryGetValue(name, out item) && item == 0)
				{
					this.Sprite_Connet = componentsInChildren[i] as UISprite;
				}
			}
		}
	}

	public void Awake()
	{
		this.StartComponentLinks();
	}

	private void Start()
	{
		GlobalFunction.SetSprite(this.Sprite_Connet, "common_loading_circle", string.Empty);
	}

	public void Update()
	{
		// Rotates by -270 degrees per second about z. Scaling by deltaTime keeps the speed the
		// same at any frame rate.
		if (this.Sprite_Connet != null)
		{
			((Component)this.Sprite_Connet).transform.Rotate(0f, 0f, -270f * Time.deltaTime);
		}
		if (!Main.NetManage.IsBusy)
		{
			this.Close();
		}
	}

	public override void Open()
	{
		// If the object is already active, the window is already showing, so a second call does
		// nothing and the base open is not repeated.
		if (base.gameObject.activeSelf)
		{
			return;
		}
		base.Open();
	}

	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		if (base.gameObject.activeSelf)
		{
			return;
		}
		base.Open(AniPlayer);
	}
}
