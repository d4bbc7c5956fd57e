/*
 * Drives a window for switching to another account. On Awake it fills its widget fields by
 * scanning child objects by name, then wires the click handlers for back and submit. Submit parses
 * the typed account as an integer and compares it with the current player ID before passing it and
 * the raw code text to Main.NetManage.SendMsg_001_032. Back clicks go through Main.UIManager, and
 * Close clears both inputs after the base close runs.
 */
using UnityEngine;

public class UI_SwitchLogin : UIBase
{

	#region - Defined Variables -

	public UIPanel WindowsPanel;
	public UISprite SSprite_BG;
	public UIButtonDelegate SSprite_BG_UIButtonDelegate;
	public UISprite SSprite_BBG;
	public UIButtonDelegate SSprite_BBG_UIButtonDelegate;
	public UILabel Lbl_Title;
	public UIInput Input_Account;
	public UISprite Sprite_Input_Account;
	public UILabel Lbl_Input_Account;
	public UIInput Input_Code;
	public UISprite Sprite_Input_Code;
	public UILabel Lbl_Input_Code;
	public UIButton Btn_Submit;
	public UIButtonScale Btn_Submit_UIButtonScale;
	public UIButtonOffset Btn_Submit_UIButtonOffset;
	public UIButtonSound Btn_Submit_UIButtonSound;
	/// <summary>
	/// The name scan never fills this field; Init fetches it from the submit button's object
	/// instead.
	/// </summary>
	public UIButtonDelegate Btn_Submit_Delegate;
	public UISprite Sprite_Sumbit_BG;
	public UILabel Lbl_Submit;
	public UILabel Lbl_Description;
	public UIButton Btn_Back;
	public UIButtonScale Btn_Back_UIButtonScale;
	public UIButtonOffset Btn_Back_UIButtonOffset;
	public UIButtonDelegate Btn_Back_UIButtonDelegate;
	public UISprite Sprite_Back;
	public UILabel Lbl_Account;
	public UILabel Lbl_Code;

	#endregion

	#region - Built-in Functions -

	/// <summary>[From MonoBehaviour] StartComponentLinks</summary>
	void StartComponentLinks()
	{
		int _iComponent_Num;
		string _ObjName;

		// Passing true includes inactive children, so widgets are still bound when parts of the
		// window start hidden.
		Component[] _tempcomponents = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for ( _iComponent_Num=0; _iComponent_Num<_tempcomponents.Length; _iComponent_Num++ ) {
			_ObjName = _tempcomponents[_iComponent_Num].gameObject.name;

			// Components are matched by GameObject name, and the type checks split several
			// components on one object into their own fields. If several children share a name,
			// the one met last wins.
			switch ( _ObjName ) {
				case "WindowsPanel": WindowsPanel = _tempcomponents[_iComponent_Num] as UIPanel;break;
				case "SSprite_BG": if ( _tempcomponents[_iComponent_Num] is UISprite ) SSprite_BG = _tempcomponents[_iComponent_Num] as UISprite;if ( _tempcomponents[_iComponent_Num] is UIButtonDelegate ) SSprite_BG_UIButtonDelegate = _tempcomponents[_iComponent_Num] as UIButtonDelegate;break;
				case "SSprite_BBG": if ( _tempcomponents[_iComponent_Num] is UISprite ) SSprite_BBG = _tempcomponents[_iComponent_Num] as UISprite;if ( _tempcomponents[_iComponent_Num] is UIButtonDelegate ) SSprite_BBG_UIButtonDelegate = _tempcomponents[_iComponent_Num] as UIButtonDelegate;break;
				case "Lbl_Title": Lbl_Title = _tempcomponents[_iComponent_Num] as UILabel;break;
				case "Input_Account": Input_Account = _tempcomponents[_iComponent_Num] as UIInput;break;
				case "Sprite_Input_Account": Sprite_Input_Account = _tempcomponents[_iComponent_Num] as UISprite;break;
				case "Lbl_Input_Account": Lbl_Input_Account = _tempcomponents[_iComponent_Num] as UILabel;break;
				case "Input_Code": Input_Code = _tempcomponents[_iComponent_Num] as UIInput;break;
				case "Sprite_Input_Code": Sprite_Input_Code = _tempcomponents[_iComponent_Num] as UISprite;break;
				case "Lbl_Input_Code": Lbl_Input_Code = _tempcomponents[_iComponent_Num] as UILabel;break;
				case "Btn_Submit": if ( _tempcomponents[_iComponent_Num] is UIButton ) Btn_Submit = _tempcomponents[_iComponent_Num] as UIButton;if ( _tempcomponents[_iComponent_Num] is UIButtonScale ) Btn_Submit_UIButtonScale = _tempcomponents[_iComponent_Num] as UIButtonScale;if ( _tempcomponents[_iComponent_Num] is UIButtonOffset ) Btn_Submit_UIButtonOffset = _tempcomponents[_iComponent_Num] as UIButtonOffset;if ( _tempcomponents[_iComponent_Num] is UIButtonSound ) Btn_Submit_UIButtonSound = _tempcomponents[_iComponent_Num] as UIButtonSound;break;
				case "Sprite_Sumbit_BG": Sprite_Sumbit_BG = _tempcomponents[_iComponent_Num] as UISprite;break;
				case "Lbl_Submit": Lbl_Submit = _tempcomponents[_iComponent_Num] as UILabel;break;
				case "Lbl_Description": Lbl_Description = _tempcomponents[_iComponent_Num] as UILabel;break;
				case "Btn_Back": if ( _tempcomponents[_iComponent_Num] is UIButton ) Btn_Back = _tempcomponents[_iComponent_Num] as UIButton;if ( _tempcomponents[_iComponent_Num] is UIButtonScale ) Btn_Back_UIButtonScale = _tempcomponents[_iComponent_Num] as UIButtonScale;if ( _tempcomponents[_iComponent_Num] is UIButtonOffset ) Btn_Back_UIButtonOffset = _tempcomponents[_iComponent_Num] as UIButtonOffset;if ( _tempcomponents[_iComponent_Num] is UIButtonDelegate ) Btn_Back_UIButtonDelegate = _tempcomponents[_iComponent_Num] as UIButtonDelegate;break;
				case "Sprite_Back": Sprite_Back = _tempcomponents[_iComponent_Num] as UISprite;break;
				case "Lbl_Account": Lbl_Account = _tempcomponents[_iComponent_Num] as UILabel;break;
				case "Lbl_Code": Lbl_Code = _tempcomponents[_iComponent_Num] as UILabel;break;
			}//switch
		}//for _iComponent_Num
	}//StartComponentLinks

	//[Unity] Awake
	void Awake()
	{
		// The fields must be linked before Init runs, because Init dereferences the back delegates
		// and Btn_Submit.
		StartComponentLinks();

		Init();
	}

	#endregion

	#region - User Functions -

	void Init()
	{
		// The backdrop sprite and the back button share one handler, so clicking either one closes
		// the window the same way.
		SSprite_BBG_UIButtonDelegate.OnClick_Event = OnClick_Back;
		Btn_Back_UIButtonDelegate.OnClick_Event = OnClick_Back;

		// UIButtonDelegate.Get is given the submit button's object, and the returned delegate is
		// kept in Btn_Submit_Delegate before the handler is attached.
		Btn_Submit_Delegate = UIButtonDelegate.Get( Btn_Submit.gameObject );
		Btn_Submit_Delegate.OnClick_Event = OnClick_Submit;
	}

	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
        // During a restart the base Close is called without the animation player, so no close
        // animation is passed on.
        if (Main.GameStatus == EGameStatus.ReStartGame)
        {
            base.Close();
        }
        else
        {
            base.Close(AniPlayer);
        }

        // Clearing both fields after closing means the next time the window opens, it starts with
        // empty inputs.
        Input_Account.text = string.Empty;
        Input_Code.text = string.Empty;
	}

	void OnClick_Back(object sender, object e)
	{
        // The close request goes through the UI manager with the fixed argument 78 rather than
        // calling Close directly.
        Main.UIManager.CloseGameUI(78);
	}

    void OnClick_Submit(object sender, object e)
    {
        int _IntAccount = 0;

        //  防呆
        if (!int.TryParse(Input_Account.text, out _IntAccount))
        {
            GlobalFunction.MessageBox("訊息", "帳號應為全數字");
            return;
        }        

        // Entering the ID the player is already logged in with shows a message and sends nothing.
        if (_IntAccount == Main.SaveData.PlayerID)
        {
            GlobalFunction.MessageBox("訊息", "不能登入相同帳號");
            return;
        }

        // The code field is sent exactly as typed, with no check, even when it is empty.
        Main.NetManage.SendMsg_001_032(_IntAccount, Input_Code.text);  
    }

	#endregion

}//class UI_SwitchLogin
