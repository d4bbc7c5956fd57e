/*
 * Drives a loading and login screen. While an inherited progress value is shown on a label and a
 * slider, a pooled minigame of walking bomb figures runs every frame, and after a delay a comic
 * strip scrolls upward. Awake links the scene components by name, then Init builds a pool of
 * clones from a hidden template, loads the music and the indexed blast sounds, and hides every
 * login control. ShowLoginButton later destroys the pool and shows the login buttons chosen by the
 * stored bind type. The click handlers then set a social manager on Main and hand it the
 * start-game callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class UI_FTP : UIProgressBase, IPreloadUI
{
	/// <summary>
	/// Pooled state for one walking figure. Showing marks a slot in use. Bombing marks that the
	/// one-shot blast animation is running and the figure no longer moves. Speed is its x speed in
	/// units per second.
	/// </summary>
	private class BOMBMEN
	{
		public GameObject GObj;
		public UILabel Tip;
		public UISprite Sprite;
		public UISpriteAnimation SpriteAnima;
		public UIButtonDelegate Delegate;

		public UISprite BombSprite;
		public UISpriteAnimation BombSpriteAnima;
		
		public bool Showing;
		public bool Bombing;
		public float Speed;
	}
	
	/// <summary>
	/// Filled once in Init with MAXNUMBER_BOMBMEN entries, and each index doubles as the button Tag
	/// read by BombManOnClick. ShowLoginButton empties it, after which the minigame loops find
	/// nothing to do.
	/// </summary>
	private List<BOMBMEN> BommenList;
	/// <summary>
	/// Counts the slots with Showing set. NewBombMan raises it and DeleteBombMan lowers it, and
	/// CheckNewBombMan uses it to cap spawns at MAXNUMBER_BOMBMEN.
	/// </summary>
	private int NowBombCount;
	/// <summary>
	/// Time.time at which the next spawn may happen. It starts at 0, so the first Update already
	/// spawns a figure.
	/// </summary>
	private float NextCreatTime;
	private GameObject Templet_BombMan;
	
	/// <summary>
	/// Each label is checked for null before its text is set.
	/// </summary>
	private void InitText()
	{
		if(Lbl_PolicyAgree != null)
		{
			Lbl_PolicyAgree.text = "AGREE USE";
		}
		if(Lbl_PolicyL != null)
		{
			Lbl_PolicyL.text = "TERMS GAMES";
		}
		if(Lbl_PolicyR != null)
		{
			Lbl_PolicyR.text = "PERSONAL INFO";
		}
	}
	
	private void InitSetKakao()
	{
		
	}
	
	/// <summary>
	/// StartComponentLinks must run first, because Init reads the fields it fills by GameObject
	/// name.
	/// </summary>
	public void Awake()
	{
		StartComponentLinks();
		Init();
	}

	public void Init()
	{
		InitText();
		InitSetKakao();

		Btn_Skip.gameObject.SetActive(false);
		Sprite_Bomb.gameObject.SetActive(false);

		// The template stays hidden and only serves as the source for Instantiate below.
		Templet_BombMan = Panel_MiniGame.gameObject.transform.FindChild(TEMPLET_OBJECTNAME).gameObject;
		Templet_BombMan.SetActive(false);

		Btn_LoginGen.gameObject.SetActive(false);
		Btn_LoginFB.gameObject.SetActive(false);
		Btn_LoginTwitter.gameObject.SetActive(false);
		Btn_LoginKakao.gameObject.SetActive(false);
		Btn_LoginFast.gameObject.SetActive(false);
		Btn_kakao_Guest_Login_Delegate.gameObject.SetActive(false);

		Lbl_PolicyAgree.cachedGameObject.SetActive(false);
		Btn_PolicyL_Delegate.gameObject.SetActive(false);
		Btn_PolicyR_Delegate.gameObject.SetActive(false);
		Chk_Policy.gameObject.SetActive(false);
		
		// These tags are formatted into the policy URL by OnClick_Policy, so 1 and 2 pick the two
		// documents.
		Btn_PolicyL_Delegate.Tag = 1;
		Btn_PolicyR_Delegate.Tag = 2;

		//===儲存小地雷===
		BommenList = new List<BOMBMEN>();

		//===取出小地雷小遊戲的音樂===
		minigameBGM = gameObject.AddComponent<AudioSource>();
		// Clips are loaded from Resources by name, and the music source loops until it is stopped
		// or destroyed.
		minigameBGMClip = (AudioClip)Resources.Load("PreSound/" + GLOBALCONST.SOUND_FTP_BGM, typeof(AudioClip));
		minigameBGM.clip = minigameBGMClip;
		minigameBGM.loop = true;
		minigameBGM.Play();

        bombSoundClipList = new Dictionary<string, AudioClip>();
        for (int i = 0; i < GLOBALCONST.SOUND_FTP_BOMBSOUND.Length; i++)
        {
            bombSoundClip = (AudioClip)Resources.Load("PreSound/" + GLOBALCONST.SOUND_FTP_BOMBSOUND[i], typeof(AudioClip));
            // Keys are the index as text, "0" to Length-1, which matches the random key
            // BombBombMan builds.
            bombSoundClipList.Add(i.ToString(), bombSoundClip);
        }
		
		Pnl_Message.gameObject.SetActive(false);
		Pnl_kakao_Message.gameObject.SetActive(false);
		
		// Each clone is parented beside the template at the origin and linked by child name to its
		// tip label, blast sprite and figure sprite. It then gets two runtime animations, a
		// looping walk and a one-shot blast. Clones start inactive, and NewBombMan reuses them.
		for(int i = 0; i < MAXNUMBER_BOMBMEN; i++)
		{
			BOMBMEN tempData = new BOMBMEN();

			GameObject GObj = Instantiate(Templet_BombMan) as GameObject;
			GObj.transform.parent = Templet_BombMan.transform.parent;
			GObj.transform.localPosition = Vector3.zero;
			
			// Passes a 2-second BounceIn scale tween from zero to one. NewBombMan calls
			// TweenTargetEvent on the clone each time it spawns.
			GlobalFunction.SetTweenScale(GObj, UITweener.Style.Once, UITweener.Method.BounceIn, 2f, Vector3.zero, Vector3.one);

			Transform cTransform = GObj.transform.FindChild(BOMBTIP_OBJECTNAME);
			tempData.Tip = cTransform.gameObject.GetComponent<UILabel>();

			cTransform = GObj.transform.FindChild(BOMB_OBJECTNAME);
			tempData.BombSprite = cTransform.gameObject.GetComponent<UISprite>();

			cTransform = GObj.transform.FindChild(BOMBMAN_OBJECTNAME);
			tempData.Sprite = cTransform.gameObject.GetComponent<UISprite>();
			tempData.Delegate = cTransform.gameObject.GetComponent<UIButtonDelegate>();
			tempData.SpriteAnima = tempData.Sprite.gameObject.AddComponent<UISpriteAnimation>();
			tempData.BombSpriteAnima = tempData.BombSprite.gameObject.AddComponent<UISpriteAnimation>();
			tempData.GObj = GObj;
			
			// The tag is the pool index, which BombManOnClick hands to BombBombMan.
			tempData.Delegate.Tag = i;
			tempData.Delegate.OnClick_Event = BombManOnClick;
			
			tempData.SpriteAnima.loop = true;
			tempData.SpriteAnima.namePrefix = BOMBMAN_TEXTURENAME;
			tempData.SpriteAnima.framesPerSecond = BOMBMAN_ANIMATION_FPS;
			
			tempData.BombSpriteAnima.loop = false;
			tempData.BombSpriteAnima.framesPerSecond = BOMB_ANIMATION_FPS;

			tempData.BombSprite.MakePixelPerfect();
			tempData.Sprite.MakePixelPerfect();
			
			BommenList.Add(tempData);
			GObj.SetActive(false);
		}
		
		//===設定文字===
		Lbl_FTP.text = "請等待資料更新 ....";
		
		Lbl_Version.text = string.Format("version: {0}", GlobalFunction.GetClientVer());
		// With no stored player ID the label is blanked; otherwise it shows "ID : " followed by
		// the ID.
		if (Main.SystemFile.PlayerID == string.Empty)
        {
			Lbl_InvitationCode.text = string.Empty;
		}
		else
		{
			Lbl_InvitationCode.text = "ID : " + Main.SystemFile.PlayerID;
		}
	}
	
	/// <summary>
	/// The minigame and the comic run every frame, even before progress starts. The progress text
	/// and slider update only once the inherited _start flag is set.
	/// </summary>
	public override void Update()
	{
		UpdateMiniGame();

		// Once Time.time passes COMIC_WAIT_TIME (3 s), the comic moves each frame until
		// StopMoveComic sets the speed to 0.
		if(curComicSpeed != 0 && Time.time > COMIC_WAIT_TIME)
		{
			MoveComic();
		}
		
		if(!_start)
			return;
		
		base.Update();
		
		// Example: Value 30 of Maximum 120 with Normalized 0.25 gives "30 / 120   (25%)" and a
		// slider at 0.25.
		Lbl_FTP.text = string.Format("{0} / {1}", _progressData.Value, _progressData.Maximum);
		
		Lbl_FTP.text += string.Format("   ({0}%)", System.Math.Round(_progressData.Normalized * 100));
		
		PBar_FTP.sliderValue = _progressData.Normalized;
	}
	
	/// <summary>
	/// Destroying the clones and clearing the list ends the minigame. All login controls are then
	/// hidden, and only the ones for the bound login type are wired and shown.
	/// </summary>
	public void ShowLoginButton()
	{
		for(int i = 0; i < BommenList.Count; i++)
		{
			Destroy(BommenList[i].GObj);
			BommenList[i] = null;
		}
		
		BommenList.Clear();
		//===關掉原生小地雷的遊戲===
		PBar_FTP.gameObject.SetActive(false);
		Sprite_Castle.gameObject.SetActive(false);
		
		Btn_LoginFB.gameObject.SetActive(false);
		Btn_LoginTwitter.gameObject.SetActive(false);
		Btn_LoginKakao.gameObject.SetActive(false);
		Btn_LoginGen.gameObject.SetActive(false);
		Btn_LoginFast.gameObject.SetActive(false);
		Btn_kakao_Guest_Login_Delegate.gameObject.SetActive(false);

		Lbl_PolicyAgree.cachedGameObject.SetActive(false);
		Btn_PolicyL_Delegate.gameObject.SetActive(false);
		Btn_PolicyL_Delegate.gameObject.SetActive(false);
		Chk_Policy.gameObject.SetActive(false);

		eLoginType te = Main.SystemFile.CommunityBind;
		switch(te)
		{
			case eLoginType.LoginType_FB :
				//===Facebook===
				Btn_LoginFB_Delegate.OnClick_Event = OnFBClick;
				Btn_LoginFB.gameObject.SetActive(true);
				break;
				
			case eLoginType.LoginType_Twitter:
				//===Twitter===
				Btn_LoginGen_Delegate.OnClick_Event = OnTwitterClick;
				Btn_LoginGen.gameObject.SetActive(true);
				break;
				
			// No binding and role-ID binding both use the general button with the plain OnClick
			// handler.
			case eLoginType.LoginType_None:
			case eLoginType.LoginType_RoleID:
				//===遊戲角色登入===
				Btn_LoginGen_Delegate.OnClick_Event = OnClick;
				Btn_LoginGen.gameObject.SetActive(true);
				break;
			
			// In Select mode the fast and FB buttons appear at once. The Kakao button appears
			// later, through OnChangeState when the policy checkbox changes.
			case eLoginType.LoginType_Select:
				//===選登入方式===
				Btn_LoginFast_Delegate.OnClick_Event = OnClick;
				Btn_LoginFB_Delegate.OnClick_Event = OnFBClick;
				Btn_LoginTwitter_Delegate.OnClick_Event = OnTwitterClick;
				Btn_LoginKakao_Delegate.OnClick_Event = OnKakaoClick;
				Btn_kakao_Guest_Login_Delegate.OnClick_Event = Onkakao_Guest_Click;
				
				Btn_PolicyL_Delegate.OnClick_Event = OnClick_Policy;
				Btn_PolicyR_Delegate.OnClick_Event = OnClick_Policy;
				Chk_Policy.onStateChange = OnChangeState;

				Btn_LoginFB.gameObject.SetActive(true);
				Btn_LoginTwitter.gameObject.SetActive(false);
				Btn_LoginKakao.gameObject.SetActive(false);
				Btn_LoginFast.gameObject.SetActive(true);
				Btn_kakao_Guest_Login_Delegate.gameObject.SetActive(false);
				break;

			case eLoginType.LoginType_Kakao:
				//===Kakao===
				Btn_LoginKakao_Delegate.OnClick_Event = OnKakaoClick;
				Btn_LoginKakao_Delegate.gameObject.SetActive(true);
				break;

			default:
				break;
		}
		
		SetLoginButtonPos();
		
		// Clears the progress text so it does not show under the login buttons.
		Lbl_FTP.text = string.Empty;
	}
	
	/// <summary>
	/// Only the FB binding changes the layout: the FB button takes the local position of the
	/// general login button, which is hidden in that case.
	/// </summary>
	private void SetLoginButtonPos()
	{
		//===取得相對座標===
		Vector3 LoginFast_Pos   = Btn_LoginFast.transform.localPosition;
		Vector3 LoginFb_Pos     = Btn_LoginFB.transform.localPosition;
		Vector3 LoginTwitter_Pos= Btn_LoginTwitter.transform.localPosition;
		Vector3 LoginKakao_Pos  = Btn_LoginKakao.transform.localPosition;
		Vector3 LoginGen_Pos    = Btn_LoginGen.transform.localPosition;

		eLoginType te = Main.SystemFile.CommunityBind;
		switch (te)
		{
			case eLoginType.LoginType_FB:
				//===Facebook===
				Btn_LoginFB.transform.localPosition = LoginGen_Pos;
				break;

			default:
				break;
		}
	}
	
	/// <summary>
	/// In Select mode the start waits behind a consent dialog. OK is assigned with = first, which
	/// wipes earlier handlers, and Showkakao_Message then appends the close handler, so OK both
	/// closes the panel and starts the game. Swapping these two steps would drop the close handler.
	/// </summary>
	private void OnClick(System.Object Sender, System.Object e)
	{
		if(Main.SystemFile.CommunityBind == eLoginType.LoginType_Select) 
		{
			Btn_kakao_OK_Delegate.OnClick_Event = delegate(object sd, object ee)
													{
														Main.ISocial = Main.NonSocialMgr;
														Main.Instance.FinishDownload_And_StartGames();
													};
	
			Showkakao_Message(
				"使用者同意書：感謝您使用本遊戲，請您同意本遊戲將使用您遊戲角色資料進行遊戲內相關功能製作，例如排行榜相關，謝謝您的支持。若您使用facebook登入，也將使用您的好友名單，讓您與好友一起排名。",
				"授權說明");
		}
		else
		{
			Main.ISocial = Main.NonSocialMgr;
			Main.Instance.FinishDownload_And_StartGames();
		}
	}

	private void Onkakao_Guest_Click(System.Object Sender, System.Object e)
	{
		// Removing before adding keeps OnClick subscribed only once, however often the guest
		// button is clicked. In Select mode, clicking OK then runs OnClick, which replaces the OK
		// handlers with its own consent step.
		Btn_kakao_OK_Delegate.OnClick_Event -= OnClick;
		Btn_kakao_OK_Delegate.OnClick_Event += OnClick;
		Showkakao_Message(
			"게스트 로그인을 통해 게임 이용 중[FF0000] ‘어플 삭제’[-] 또는 [FF0000]‘모바일[-]\n[FF0000]기기의 변경/개조/초기화’[-]시 게임 플레이 정보 및 구매 등의\n[FF0000]모든 기록이 삭제되어 복구 등의 CS 처리가 어렵습니다.[-]\n그래도 게스트 로그인으로 이용하시겠습니까?",
			"訊息");
	}
	
	/// <summary>
	/// Uses the same deferral as OnClick, but only while FB.IsLoggedIn is false. An existing login
	/// goes straight to the FB manager with the start-game callback.
	/// </summary>
	private void OnFBClick(System.Object Sender, System.Object e)
	{
		//===判斷目前是否已登入FB(如果已登入則講授權提示訊息關閉 else 必需同意該使用方式)===
		if(!FB.IsLoggedIn)
		{
			Btn_kakao_OK_Delegate.OnClick_Event = delegate(object sd, object ee)
													{
														Main.ISocial = Main.FbManager;
														Main.ISocial.ISocialLogin(Main.Instance.FinishDownload_And_StartGames);
													};
	
			Showkakao_Message(
				"使用者同意書：感謝您使用本遊戲，請您同意本遊戲將使用您遊戲角色資料進行遊戲內相關功能製作，例如排行榜相關，謝謝您的支持。若您使用facebook登入，也將使用您的好友名單，讓您與好友一起排名。",
				"授權說明");
		}
		else
		{
			Main.ISocial = Main.FbManager;
			Main.ISocial.ISocialLogin(Main.Instance.FinishDownload_And_StartGames);
		}
	}

	/// <summary>
	/// Only switches the social manager; nothing is started here.
	/// </summary>
	private void OnTwitterClick(System.Object Sender, System.Object e)
	{
		Main.ISocial = Main.NonSocialMgr;
	}

	private void OnKakaoClick(System.Object Sender, System.Object e)
	{
		// The manager receives FinishDownload_And_StartGames as its callback and is left to handle
		// the login result.
		Main.ISocial = Main.KakaoManager;
		Main.ISocial.ISocialLogin(Main.Instance.FinishDownload_And_StartGames);
	}
	
	#region MiniGame相關
	/// <summary>
	/// Ignores any sender that is not a UIButtonDelegate. The sender's Tag is the pool index set in
	/// Init.
	/// </summary>
	private void BombManOnClick(System.Object Sender, System.Object e)
	{
		if(Sender == null)
			return;
		
		UIButtonDelegate temp = Sender as UIButtonDelegate;
		if(temp == null)
			return;
		
		BombBombMan(temp.Tag);
	}
	
	/// <summary>
	/// Per-frame order: finished slots are freed first so a slot can be refilled in the same frame,
	/// then at most one figure spawns, the walkers move, and the castle color follows hitState.
	/// </summary>
	private void UpdateMiniGame()
	{
		//===刪除已經過掉的生小地雷的用戶地雷===
		CheckDeleteBombMan();
		
		//===嘗試創生小地雷的新用戶用戶地雷===
		CheckNewBombMan();
		
		//===移動目前用戶的地雷===
		CheckMoveBombMan();
		
		CheckCastleHit();
	}
	
	private void CheckNewBombMan()
	{
		if(Time.time < NextCreatTime)	//===判斷生小地雷的時機是不是到了===
			return;
		
		if(NowBombCount >= MAXNUMBER_BOMBMEN)
			return;
		
		//===設定下次生小地雷的時機===
		NextCreatTime = Time.time + UnityEngine.Random.Range(MIN_CREAT_TIMEGAP, MAX_CREAT_TIMEGAP);
		//===找到目前閒置的用戶用戶地雷===
		for(int i = 0; i < BommenList.Count; i++)
		{
			if(BommenList[i].Showing)
				continue;
		
			NewBombMan(i);
			return;
		}
	}
	
	/// <summary>
	/// A blasting slot is freed only after its one-shot animation stops. A walking slot that
	/// reaches BOMBMAN_END_POS_X is blasted, and the first such hit starts a 0.1 s castle flash.
	/// </summary>
	private void CheckDeleteBombMan()
	{
		if(NowBombCount <= 0)
			return;

		//===找目前使用中的用戶用戶地雷們判斷是否有應該被刪除的===
		for(int i = 0; i < BommenList.Count; i++)
		{
			if(!BommenList[i].Showing)
				continue;
			
			if(BommenList[i].Bombing)//===若已經記時的用戶地雷(播放爆炸動畫)===
			{
				if(BommenList[i].BombSpriteAnima.isPlaying)
					continue;

				DeleteBombMan(i);
			}
			else
			{
				//===若目前的用戶地雷位置已經超過城堡===
				if(BommenList[i].GObj.transform.localPosition.x < BOMBMAN_END_POS_X)
					continue;
				//===把城堡變紅且進行時間記時===
				if(!hitState)
				{
					hitState = true;
					tempTime = Time.time + CASTLE_HIT_TIME;
				}
				
				//===砸用戶地雷===
				BombBombMan(i);
			}
		}
	}
	
	/// <summary>
	/// Figures move only along +x, by Speed times the frame time. Blasting figures stay in place.
	/// </summary>
	private void CheckMoveBombMan()
	{
		//===找目前使用中的生小地雷們發出去地雷===
		for(int i = 0; i < BommenList.Count; i++)
		{
			if(!BommenList[i].Showing)
				continue;
			
			if(BommenList[i].Bombing)
				continue;
			
			//===以其設定的速度進行移動===
			BommenList[i].GObj.transform.localPosition = new Vector3(BommenList[i].GObj.transform.localPosition.x + (Time.deltaTime * BommenList[i].Speed),
										BommenList[i].GObj.transform.localPosition.y,
										BommenList[i].GObj.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Resets a free slot: a random tip in white, a random speed from 40 to 100, the figure sprite
	/// on, the blast sprite off, and the position back to StartPos.
	/// </summary>
	private void NewBombMan(int Index)
	{
		NowBombCount++;
		
		BommenList[Index].Tip.text = CONSTSTRING.UI_LOADING_BOMBMAN_TIP[UnityEngine.Random.Range(0, CONSTSTRING.UI_LOADING_BOMBMAN_TIP.Length)];
		BommenList[Index].Tip.color = Color.white;
		
		BommenList[Index].Showing = true;
		BommenList[Index].Bombing = false;
		BommenList[Index].Speed = UnityEngine.Random.Range(MIN_MOVE_SPEED, MAX_MOVE_SPEED);
		
		BommenList[Index].Sprite.gameObject.SetActive(true);
		BommenList[Index].GObj.SetActive(true);
		BommenList[Index].BombSprite.gameObject.SetActive(false);
		
		BommenList[Index].GObj.transform.localPosition = StartPos;
		GlobalFunction.TweenTargetEvent(BommenList[Index].GObj, true);
	}
	
	/// <summary>
	/// Returns the slot to the pool by hiding its clone. The counter stays in step with the Showing
	/// flags because callers only reach this for slots that are showing.
	/// </summary>
	private void DeleteBombMan(int Index)
	{
		NowBombCount--;
		
		BommenList[Index].Showing = false;
		BommenList[Index].Bombing = false;
		
		BommenList[Index].GObj.SetActive(false);
	}
	
	/// <summary>
	/// The guards make a repeated click, or a castle hit on a slot that is already blasting or
	/// idle, do nothing, so the count and the animation stay consistent.
	/// </summary>
	private void BombBombMan(int Index)
	{
		//===判斷目前的用戶地雷是否為記時中或是不在使用中===
		if(BommenList[Index].Bombing)
			return;
		
		if(!BommenList[Index].Showing)
			return;
		
		//===把用戶地雷改成爆掉的記時狀態===
		BommenList[Index].Bombing = true;
		
		BommenList[Index].Tip.text = CONSTSTRING.UI_LOADING_BOMBMAN_DIE[UnityEngine.Random.Range(0, CONSTSTRING.UI_LOADING_BOMBMAN_DIE.Length)];
		BommenList[Index].Tip.color = Color.red;
		
		BommenList[Index].Sprite.gameObject.SetActive(false);
		
		BommenList[Index].BombSpriteAnima.Reset();
		// The int overload of Random.Range excludes its top value, so Range(1, 4) yields 1 to 3
		// and the prefix becomes "Bomb1" to "Bomb3".
		BommenList[Index].BombSpriteAnima.namePrefix = string.Format(BOMB_TEXTURENAME, UnityEngine.Random.Range(BOMB_NAME_START, BOMB_COUNT + 1));
		BommenList[Index].BombSprite.gameObject.SetActive(true);

        if (!hitState)
        {
            // The index is drawn from 0 to Length-1 and turned into the same text key used when
            // the clips were stored.
            NGUITools.PlaySound(bombSoundClipList[UnityEngine.Random.Range(0, GLOBALCONST.SOUND_FTP_BOMBSOUND.Length).ToString()]);
        }
	}

	/// <summary>
	/// CheckDeleteBombMan sets tempTime 0.1 s ahead. Once Time.time passes it, the castle returns
	/// to RecoverColor.
	/// </summary>
	private void CheckCastleHit()
	{
		if(Time.time > tempTime)
		{
			hitState = false;
		}
		
		if(hitState)
		{
			Sprite_Castle.color = HitColor;
		}
		else
		{
			Sprite_Castle.color = RecoverColor;
		}
	}
	#endregion
	
	#region 動畫
	/// <summary>
	/// Moves the grid up by 50 units per second, about 0.83 units a frame at 60 fps. Scrolling
	/// stops when the panel's y differs from COMIC_START_Y or when the grid reaches COMIC_END_Y.
	/// </summary>
	public void MoveComic()
	{
		// Setting the speed again here is why Update keeps calling this until StopMoveComic sets
		// it to zero.
		curComicSpeed = COMIC_MOVE_SPEED;
		
		Grid_ComicBook.transform.localPosition = new Vector3(Grid_ComicBook.transform.localPosition.x,
											Grid_ComicBook.transform.localPosition.y + (Time.deltaTime * curComicSpeed),
											Grid_ComicBook.transform.localPosition.z);
		
		Vector3 temp3 = Panel_ComicBook.transform.localPosition;
		if(temp3.y != COMIC_START_Y)
		{
			StopMoveComic();
		}
		if(Grid_ComicBook.transform.localPosition.y >= COMIC_END_Y)
		{
			StopMoveComic();
		}
	}
	
	public void StopMoveComic()
	{
		//===記錄 讓過場動畫停止===
		curComicSpeed = COMIC_STOP_SPEED;
	}
	#endregion
	
	/// <summary>
	/// Only opens the panel and sets its texts; closing is left to CloseFTPErrorMessage.
	/// </summary>
	public void ShowFTPErrorMessage(string Msg, string Title)
	{
		Pnl_Message.gameObject.SetActive(true);
		Btn_OK_Lbl.text = "O.K";
		Lbl_Message.text = Msg;
		Lbl_Title.text = Title;
	}

	/// <summary>
	/// The close handler is removed before it is added on both buttons, so it stays subscribed once
	/// however often the dialog opens. Handlers a caller assigned before this call are kept.
	/// </summary>
	public void Showkakao_Message(string Msg, string Title)
    {
		Pnl_kakao_Message.gameObject.SetActive(true);
		Btn_kakao_OK_Lbl.text = "確認";
		Btn_kakao_Cancel_Lbl.text = "取消";
		Lbl_kakao_Message.text = Msg;
		kakao_Lbl_Title.text = Title;
		Btn_kakao_OK_Delegate.OnClick_Event -= CloseFTPErrorMessage;
		Btn_kakao_Cancel_Delegate.OnClick_Event -= CloseFTPErrorMessage;
		Btn_kakao_OK_Delegate.OnClick_Event += CloseFTPErrorMessage;
		Btn_kakao_Cancel_Delegate.OnClick_Event += CloseFTPErrorMessage;
	}
	
	/// <summary>
	/// Hides both message panels for any UIButtonDelegate sender; other senders are ignored.
	/// </summary>
	public void CloseFTPErrorMessage(System.Object Sender, System.Object e)
	{
		if(Sender == null)
			return;
		
		UIButtonDelegate temp = Sender as UIButtonDelegate;
		if(temp == null)
			return;
		
		Pnl_Message.gameObject.SetActive(false);
		Pnl_kakao_Message.gameObject.SetActive(false);
	}

	/// <summary>
	/// The clicked button's Tag, 1 or 2 from Init, is formatted into GLOBALCONST.PUPUAPI_URL and
	/// opened in the web view.
	/// </summary>
	void OnClick_Policy(System.Object Sender, System.Object e)
	{
		if(Sender == null)
			return;
		
		UIButtonDelegate temp = Sender as UIButtonDelegate;
		if(temp == null)
			return;
		
		Main.WebviewManage.OpenURL(string.Format(GLOBALCONST.PUPUAPI_URL, temp.Tag));
	}

	/// <summary>
	/// Ties the Kakao button's visibility to the checkbox state.
	/// </summary>
	void OnChangeState(bool state)
	{
		Btn_LoginKakao_Delegate.gameObject.SetActive(state);
	}
	
	#region IPreloadUI成員
	/// <summary>
	/// Registers the atlas of each UISprite under this object with the texture manager. Only active
	/// sprites are collected, since no includeInactive flag is passed. ReleaseAtlas reads the array
	/// stored here, so it must run after this method.
	/// </summary>
	public void ManageAtlas()
	{
		if(Main.TextureManager == null)
			return;
		
		AllSprites = gameObject.GetComponentsInChildren<UISprite>();
		
		foreach(UISprite sprite in AllSprites)
		{
			Main.TextureManager.AddAtlas(sprite.atlas);
		}
	}
	
	/// <summary>
	/// Releases each stored sprite's atlas by name and unlinks it from the sprite. Does nothing
	/// when there is no texture manager.
	/// </summary>
	public void ReleaseAtlas()
	{
		if(Main.TextureManager == null)
			return;
		
		foreach(UISprite sprite in AllSprites)
		{
			Main.TextureManager.ReleaseAtlas(sprite.atlas.name);
			sprite.atlas = null;
		}
	}
	#endregion

	#region 刪除音效
	/// <summary>
    /// 刪除音效
    /// </summary>
    public void ReleaseAudio()
    {
        // Dropping the dictionary and the clip references lets UnloadUnusedAssets free clips that
        // nothing else still holds.
        bombSoundClipList.Clear();
        bombSoundClip = null;
        minigameBGMClip = null;
        Resources.UnloadUnusedAssets();
    }
    #endregion
}
