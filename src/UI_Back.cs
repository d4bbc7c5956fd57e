/*
 * Positions a back button at a fixed corner offset, sets its label, and binds its click through
 * child components found by object name when the object wakes.
 */
using UnityEngine;

public class UI_Back : UIBase
{
	private const float DefaultPosX = 81;
	private const float DefaultPosY = -28;
	
	public UIButton Btn_Back;
	public UIButtonScale Btn_Back_Scale;
	public UIButtonOffset Btn_Back_Offset;
	public UIButtonSound Btn_Back_Sound;
	public UIButtonDelegate Btn_Back_Delegate;
	public UISlicedSprite SSprite_Back_BG;
	public UILabel Lbl_Back_Text;
	
	/// <summary>
	/// Binds fields by GameObject name and splits the several button components on Btn_Back by
	/// type, with the first matching is-check winning.
	/// </summary>
	private void StartComponentLinks()
	{
		MonoBehaviour[] objects = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < objects.Length; i++)
		{
			switch (objects[i].gameObject.name)
			{
				case "Btn_Back": 
				if (objects[i] is UIButton) Btn_Back = objects[i] as UIButton;
				else if (objects[i] is UIButtonScale) Btn_Back_Scale = objects[i] as UIButtonScale;
				else if (objects[i] is UIButtonOffset) Btn_Back_Offset = objects[i] as UIButtonOffset;
				else if (objects[i] is UIButtonSound) Btn_Back_Sound = objects[i] as UIButtonSound;
				else if (objects[i] is UIButtonDelegate) Btn_Back_Delegate = objects[i] as UIButtonDelegate;
				break;
				case "SSprite_Back_BG": SSprite_Back_BG = objects[i] as UISlicedSprite; break;
				case "Lbl_Back_Text": Lbl_Back_Text = objects[i] as UILabel; break;
			}
		}
	}
	public void Awake()
	{
		StartComponentLinks();
		Init();
	}
	
	public void Init()
	{
		// Only x and y are reset to the fixed corner position; the current z depth is kept.
		this.transform.localPosition = new Vector3(DefaultPosX, DefaultPosY, this.transform.localPosition.z);
		Lbl_Back_Text.text = "返回";
		Btn_Back_Delegate.OnClick_Event = Click;
	}
	
	private void Click(object Sender, object e)
	{
	}
}
