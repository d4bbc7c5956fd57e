/*
 * Lets the player enter a gift code and send it to the server, or close the window. Awake links
 * fields by the names of child objects. Init then sets the button and info texts, clears the
 * input, caps it at 14 characters and attaches the click handlers. If any Init step throws, the
 * exception is logged and the window is closed. The get button sends the text of Lbl_CouponNum
 * through Main.NetManage when it is not empty, and the cancel button closes the window through the
 * UI manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Coupon : UIBase
{
	public UIPanel Pnl_Coupon;

	public UIButton Btn_Cancel;

	public UIButtonScale Btn_Cancel_UIButtonScale;

	public UIButtonOffset Btn_Cancel_UIButtonOffset;

	public UIButtonSound Btn_Cancel_UIButtonSound;

	public UIButtonDelegate Btn_Cancel_UIButtonDelegate;

	public UISprite Sprite_Btn_Cancel;

	public UILabel Lbl_Btn_Cancel;

	public UIButton Btn_Get;

	public UIButtonScale Btn_Get_UIButtonScale;

	public UIButtonOffset Btn_Get_UIButtonOffset;

	public UIButtonSound Btn_Get_UIButtonSound;

	public UIButtonDelegate Btn_Get_UIButtonDelegate;

	public UISprite Sprite_Btn_Get;

	public UILabel Lbl_Btn_Get;

	public UILabel Lbl_Info;

	public UISprite Sprite_BG;

	public UISprite Sprite_Icon;

	public UILabel Lbl_CouponNum;

	public UISprite Input_CouponNum;

	public UIInput Input_CouponNum_UIInput;

	/// <summary>
	/// Static, so the name table is built once on first use and shared by every instance.
	/// </summary>
	private static Dictionary<string, int> componentNameMap;

	private void Initialization()
	{
		MonoBehaviour[] componentsInChildren = base.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			string name = (componentsInChildren[i].gameObject).name;
			if (name != null)
			{
				if (UI_Coupon.componentNameMap == null)
				{
					// UI_Coupon is the root object's own name. GetComponentsInChildren also
					// returns the root's components, which is how Pnl_Coupon gets linked.
					Dictionary<string, int> strs = new Dictionary<string, int>(12)
					{
						{ "UI_Coupon", 0 },
						{ "Btn_Cancel", 1 },
						{ "Sprite_Btn_Cancel", 2 },
						{ "Lbl_Btn_Cancel", 3 },
						{ "Btn_Get", 4 },
						{ "Sprite_Btn_Get", 5 },
						{ "Lbl_Btn_Get", 6 },
						{ "Lbl_Info", 7 },
						{ "Sprite_BG", 8 },
						{ "Sprite_Icon", 9 },
						{ "Lbl_CouponNum", 10 },
						{ "Input_CouponNum", 11 }
					};
					UI_Coupon.componentNameMap = strs;
				}
				int num = 0;
				if (UI_Coupon.componentNameMap.TryGetValue(name, out num))
				{
					switch (num)
					{
						case 0:
						{
							this.Pnl_Coupon = componentsInChildren[i] as UIPanel;
							break;
						}
						case 1:
						{
							// These are separate ifs, not else-if, because one button object
							// carries several of these components. Each visit fills whichever
							// field matches that component's type.
							if (componentsInChildren[i] as UIButton)
							{
								this.Btn_Cancel = componentsInChildren[i] as UIButton;
							}
							if (componentsInChildren[i] as UIButtonScale)
							{
								this.Btn_Cancel_UIButtonScale = componentsInChildren[i] as UIButtonScale;
							}
							if (componentsInChildren[i] as UIButtonOffset)
							{
								this.Btn_Cancel_UIButtonOffset = componentsInChildren[i] as UIButtonOffset;
							}
							if (componentsInChildren[i] as UIButtonSound)
							{
								this.Btn_Cancel_UIButtonSound = componentsInChildren[i] as UIButtonSound;
							}
							if (componentsInChildren[i] as UIButtonDelegate)
							{
								this.Btn_Cancel_UIButtonDelegate = componentsInChildren[i] as UIButtonDelegate;
							}
							break;
						}
						case 2:
						{
							this.Sprite_Btn_Cancel = componentsInChildren[i] as UISprite;
							break;
						}
						case 3:
						{
							this.Lbl_Btn_Cancel = componentsInChildren[i] as UILabel;
							break;
						}
						case 4:
						{
							if (componentsInChildren[i] as UIButton)
							{
								this.Btn_Get = componentsInChildren[i] as UIButton;
							}
							if (componentsInChildren[i] as UIButtonScale)
							{
								this.Btn_Get_UIButtonScale = componentsInChildren[i] as UIButtonScale;
							}
							if (componentsInChildren[i] as UIButtonOffset)
							{
								this.Btn_Get_UIButtonOffset = componentsInChildren[i] as UIButtonOffset;
							}
							if (componentsInChildren[i] as UIButtonSound)
							{
								this.Btn_Get_UIButtonSound = componentsInChildren[i] as UIButtonSound;
							}
							if (componentsInChildren[i] as UIButtonDelegate)
							{
								this.Btn_Get_UIButtonDelegate = componentsInChildren[i] as UIButtonDelegate;
							}
							break;
						}
						case 5:
						{
							this.Sprite_Btn_Get = componentsInChildren[i] as UISprite;
							break;
						}
						case 6:
						{
							this.Lbl_Btn_Get = componentsInChildren[i] as UILabel;
							break;
						}
						case 7:
						{
							this.Lbl_Info = componentsInChildren[i] as UILabel;
							break;
						}
						case 8:
						{
							this.Sprite_BG = componentsInChildren[i] as UISprite;
							break;
						}
						case 9:
						{
							this.Sprite_Icon = componentsInChildren[i] as UISprite;
							break;
						}
						case 10:
						{
							this.Lbl_CouponNum = componentsInChildren[i] as UILabel;
							break;
						}
						case 11:
						{
							if (componentsInChildren[i] as UISprite)
							{
								this.Input_CouponNum = componentsInChildren[i] as UISprite;
							}
							if (componentsInChildren[i] as UIInput)
							{
								this.Input_CouponNum_UIInput = componentsInChildren[i] as UIInput;
							}
							break;
						}
					}
				}
			}
		}
	}

	private void Awake()
	{
		this.Initialization();
		this.Init();
	}

	private void Init()
	{
		try
		{
			this.Lbl_Btn_Get.text = "領取";
			this.Lbl_Btn_Cancel.text = "取消";
			this.Input_CouponNum_UIInput.text = string.Empty;
			this.Input_CouponNum_UIInput.maxChars = 14;
			this.Lbl_Info.text = "輸入禮物碼來領取物品";
			// Handlers are added with +=, so each call to Init attaches them again. Awake calls
			// Init only once.
			this.Btn_Get_UIButtonDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnClickGetCouponBtn);
			this.Btn_Cancel_UIButtonDelegate.OnClick_Event += new UIButtonDelegate.eventHandler(this.OnCloseClick);
			GlobalFunction.SetupSprite(this.Sprite_Icon, 14, new GetSpriteNameByID(GlobalFunction.GetSaleIconName));
		}
		catch (Exception exception)
		{
			Debug.LogException(exception, this);
			// Closing here stops a window whose setup failed part way from staying open.
			this.Close();
		}
	}

	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
	}

	public override void WhenAnimationFinish(UIBase.UI_AnimationStatus status)
	{
		base.WhenAnimationFinish(status);
	}

	public void OnClickGetCouponBtn(object sender, object e)
	{
		// Only clicks raised by a UIButtonDelegate go on; a null or other sender is ignored.
		if (sender == null)
		{
			return;
		}
		UIButtonDelegate uIButtonDelegate = sender as UIButtonDelegate;
		if (uIButtonDelegate == null)
		{
			return;
		}
		string str = (this.Lbl_CouponNum).text;
		// Empty text sends nothing. Any other text is sent unchanged as the code.
		if ((this.Lbl_CouponNum).text != string.Empty)
		{
			Main.NetManage.SendMsg_012_002(str);
		}
	}

	public void OnCloseClick(object sender, object e)
	{
		if (sender == null)
		{
			return;
		}
		// Uses the same sender check as the get button before asking Main.UIManager to close the
		// window.
		UIButtonDelegate uIButtonDelegate = sender as UIButtonDelegate;
		if (uIButtonDelegate == null)
		{
			return;
		}
		Main.UIManager.CloseGameUI(66);
	}
}
