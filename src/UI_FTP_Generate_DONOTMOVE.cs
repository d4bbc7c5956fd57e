/*
 * Holds the tuning constants for the bomb minigame and the comic scroll, the UI references the
 * screen uses, and the shared castle-flash state. StartComponentLinks fills those references at
 * runtime: it walks every MonoBehaviour below this object, inactive ones included, and matches
 * each by GameObject name. Where one object carries several components, type tests decide which
 * field each component fills. Awake calls it before Init, which relies on the matched fields.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class UI_FTP : UIProgressBase
{
	/// <summary>
	/// Spawn point of each figure in local coordinates, combined into StartPos below.
	/// </summary>
	private const int BOMBMAN_START_POS_X = -450;
	private const int BOMBMAN_START_POS_Y = -307;
	private const int BOMBMAN_START_POS_Z = -2;
	/// <summary>
	/// Figures at or past this x count as having reached the castle, 796 units from the start x.
	/// </summary>
	private const int BOMBMAN_END_POS_X = 346;
	/// <summary>
	/// Seconds of Time.time before the comic starts scrolling.
	/// </summary>
	private const float COMIC_WAIT_TIME = 3f;
	/// <summary>
	/// Panel y expected while the comic scrolls. MoveComic stops on any other value, and the
	/// comparison is exact.
	/// </summary>
	private const float COMIC_START_Y = 11.1f;
	/// <summary>
	/// Grid y at which scrolling ends. Starting from y 0, it would take about 60.7 s at
	/// COMIC_MOVE_SPEED.
	/// </summary>
	private const float COMIC_END_Y = 3034f;
	private const float COMIC_MOVE_SPEED = 50f;
	/// <summary>
	/// Zero, so Update stops calling MoveComic.
	/// </summary>
	private const float COMIC_STOP_SPEED = 0f;
	/// <summary>
	/// Range of speeds, in units per second, drawn for each new figure.
	/// </summary>
	private const float MAX_MOVE_SPEED = 100f;
	private const float MIN_MOVE_SPEED = 40f;
	/// <summary>
	/// Range of random spawn gaps, in seconds.
	/// </summary>
	private const float MAX_CREAT_TIMEGAP = 5f;
	private const float MIN_CREAT_TIMEGAP = 1f;
	/// <summary>
	/// Sets both the pool size and the cap on figures shown at once.
	/// </summary>
	private const int MAXNUMBER_BOMBMEN = 10;
	private const int BOMBMAN_ANIMATION_FPS = 8;
	private const int BOMB_ANIMATION_FPS = 12;
	private const string BOMBMAN_TEXTURENAME = "Bumbman_MOVE_";
	/// <summary>
	/// Filled with a number from BOMB_NAME_START to BOMB_COUNT, giving three blast animation
	/// prefixes.
	/// </summary>
	private const string BOMB_TEXTURENAME = "Bomb{0}";
	private const int BOMB_NAME_START = 1;
	private const int BOMB_COUNT = 3;
	/// <summary>
	/// Child names looked up under each clone in Init; renaming those children breaks the lookups.
	/// </summary>
	private const string BOMBMAN_OBJECTNAME = "Sprite_BombMan";
	private const string BOMB_OBJECTNAME = "Sprite_Bomb";
	private const string BOMBTIP_OBJECTNAME = "Lbl_BombTip";
	private const string TEMPLET_OBJECTNAME = "Templet_BombMan";
	/// <summary>
	/// Seconds the castle stays tinted after a figure reaches it.
	/// </summary>
	private const float CASTLE_HIT_TIME = 0.1f;
	
	public UIPanel Panel_MiniGame;
	
	public UIButton Btn_Skip;
	public UIButtonScale Btn_Skip_Scale;
	public UIButtonOffset Btn_Skip_Offset;
	public UIButtonSound Btn_Skip_Sound;
	public UIButtonDelegate Btn_Skip_Delegate;
	
	public UISprite Sprite_Btn_Skip;
	public UILabel Lbl_Btn_Skip;

	public UILabel Lbl_FTP;
	public UILabel Lbl_Version;

	public UISprite Sprite_Bomb;
	
	public UISlider PBar_FTP;

	public UISprite Sprite_PBar_BG;
	public UISprite Sprite_PBar_FG;
	
	public UISprite Sprite_BombMan;
	public UIButtonDelegate Sprite_BombMan_Delegate;

	public UISprite Sprite_LOGO;

	public UIPanel Panel_ComicBook;
	public UIDraggablePanel Panel_ComicBook_Drag;
	public UIGrid Grid_ComicBook;
	public UIDragPanelContents Grid_ComicBook_DragContent;

	public UISprite Sprite_Comic_1;
	public UISprite Sprite_Comic_2;
	public UISprite Sprite_Comic_3;
	public UISprite Sprite_Comic_4;

	public UILabel Lbl_BombTip;

	public UISprite Sprite_Castle;
	
	public UIButton Btn_OK;
	public UIButtonDelegate Btn_OK_Delegate;
	public UILabel Btn_OK_Lbl;
	
	public UILabel Lbl_Message;
	public UILabel Lbl_Title;

	public UIPanel Pnl_Message;
	
	public UIButton Btn_LoginFast;
	public UIButtonDelegate Btn_LoginFast_Delegate;
	public UIButton Btn_LoginGen;
	public UIButtonDelegate Btn_LoginGen_Delegate;
	
	public UIButton Btn_LoginFB;
	public UIButtonDelegate Btn_LoginFB_Delegate;
	
	public UIButton Btn_LoginTwitter;
	public UIButtonDelegate Btn_LoginTwitter_Delegate;
	
	public UIButton Btn_LoginKakao;
	public UIButtonDelegate Btn_LoginKakao_Delegate;
	public UIButtonDelegate Btn_kakao_Guest_Login_Delegate;
	public AudioSource minigameBGM;
	public AudioClip minigameBGMClip;
	public AudioClip bombSoundClip;
	public Dictionary<string, AudioClip> bombSoundClipList;
	
	public UILabel Lbl_InvitationCode;
	
	public UIPanel Pnl_kakao_Message;
	
	public UIButtonDelegate Btn_kakao_Cancel_Delegate;
	public UIButtonDelegate Btn_kakao_OK_Delegate;
	
	public UILabel Lbl_kakao_Message;
	public UILabel Btn_kakao_Cancel_Lbl;
	public UILabel Btn_kakao_OK_Lbl;
	public UILabel kakao_Lbl_Title;

	public UILabel Lbl_PolicyAgree;
	public UIButtonDelegate Btn_PolicyL_Delegate;
	public UIButtonDelegate Btn_PolicyR_Delegate;
	public UICheckbox Chk_Policy;
	public UILabel Lbl_PolicyL;
	public UILabel Lbl_PolicyR;

	public UISprite Btn_LoginKakao_BG;
	public UISprite Btn_kakao_Guest_Login_BG;

	/// <summary>
	/// Starts at the move speed so Update begins calling MoveComic after the wait. Only MoveComic
	/// raises it again, so once StopMoveComic sets it to 0 scrolling stays stopped.
	/// </summary>
	public float curComicSpeed = COMIC_MOVE_SPEED;
	/// <summary>
	/// Time.time at which the castle flash ends; it is 0 until the first hit.
	/// </summary>
	private float tempTime;
	/// <summary>
	/// HitColor is a dark red (145/255, about 0.57, in the red channel). RecoverColor is plain
	/// white, which leaves the sprite untinted.
	/// </summary>
	private Color HitColor = new Color(145f / 255f, 0f, 0f);
	private Color RecoverColor = new Color(1f, 1f, 1f);

	private Vector3 MaxStartTextScale = new Vector3(1.2f, 1.2f, 1.2f);
	private Vector3 MinStartTextScale = new Vector3(0.95f, 0.95f, 0.95f);
	private Color StartTextColor = new Color(1f, 213f / 255f, 69f / 255f);
	private float StartTextDuration = 1.2f;

	/// <summary>
	/// Built from the start constants: (-450, -307, -2).
	/// </summary>
	private Vector3 StartPos = new Vector3(BOMBMAN_START_POS_X, BOMBMAN_START_POS_Y, BOMBMAN_START_POS_Z);
	
	/// <summary>
	/// True while the castle flash lasts, and it also silences blast sounds while set.
	/// </summary>
	private bool hitState = false;
	/// <summary>
	/// Filled by ManageAtlas and read by ReleaseAtlas.
	/// </summary>
	private UISprite[] AllSprites;
	
	private void StartComponentLinks()
	{
		// The true argument includes inactive objects, so parts that start hidden in the scene are
		// linked too.
		MonoBehaviour[] Monos = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for(int i = 0; i < Monos.Length; i++)
		{
			// Matching uses the GameObject name only, so a later object with the same name
			// overwrites the field.
			switch(Monos[i].gameObject.name)
			{
				case "Panel_MiniGame":
					// Unguarded cases store the as-cast result directly, which is null for any
					// other MonoBehaviour on the same object. Such objects must therefore carry
					// only the one expected script type.
					Panel_MiniGame = Monos[i] as UIPanel;
					break;
				
				case "Btn_Skip":
					// Unity objects convert to bool, so each test passes only when the cast
					// succeeded, and the first matching type in the chain decides which field a
					// component fills.
					if(Monos[i] as UIButton)
						Btn_Skip = Monos[i] as UIButton;
					else if(Monos[i] as UIButtonScale)
						Btn_Skip_Scale = Monos[i] as UIButtonScale;
					else if(Monos[i] as UIButtonOffset)
						Btn_Skip_Offset = Monos[i] as UIButtonOffset;
					else if(Monos[i] as UIButtonSound)
						Btn_Skip_Sound = Monos[i] as UIButtonSound;
					else if(Monos[i] as UIButtonDelegate)
						Btn_Skip_Delegate = Monos[i] as UIButtonDelegate;
					break;
				
				case "Sprite_Btn_Skip":
					Sprite_Btn_Skip = Monos[i] as UISprite;
					break;
				
				case "Lbl_Btn_Skip":
					Lbl_Btn_Skip = Monos[i] as UILabel;
					break;
				
				case "Lbl_FTP":
					Lbl_FTP = Monos[i] as UILabel;
					break;
				
				case "Lbl_Version":
					Lbl_Version = Monos[i] as UILabel;
					break;
				case "Lbl_InvitationCode":
					Lbl_InvitationCode = Monos[i] as UILabel;
					break;
				
				case "Sprite_Bomb":
					Sprite_Bomb = Monos[i] as UISprite;
					break;
				
				case "PBar_FTP":
					PBar_FTP = Monos[i] as UISlider;
					break;
				
				case "Sprite_PBar_BG":
					Sprite_PBar_BG = Monos[i] as UISprite;
					break;
				
				case "Sprite_PBar_FG":
					Sprite_PBar_FG = Monos[i] as UISprite;
					break;
				
				case "Sprite_BombMan":
					if(Monos[i] as UISprite)
						Sprite_BombMan = Monos[i] as UISprite;
					else if(Monos[i] as UIButtonDelegate)
						Sprite_BombMan_Delegate = Monos[i] as UIButtonDelegate;
					break;
				
				case "Sprite_LOGO":
					Sprite_LOGO = Monos[i] as UISprite;
					break;
				
				case "Sprite_Castle":
					Sprite_Castle = Monos[i] as UISprite;
					break;
				
				case "Panel_ComicBook":
					if(Monos[i] as UIPanel)
						Panel_ComicBook = Monos[i] as UIPanel;
					else if(Monos[i] as UIDraggablePanel)
						Panel_ComicBook_Drag = Monos[i] as UIDraggablePanel;
					break;
				
				case "Grid_ComicBook":
					if(Monos[i] as UIGrid)
						Grid_ComicBook = Monos[i] as UIGrid;
					else if(Monos[i] as UIDragPanelContents)
						Grid_ComicBook_DragContent = Monos[i] as UIDragPanelContents;
					break;
				
				case "Sprite_Comic_1":
					Sprite_Comic_1 = Monos[i] as UISprite;
					break;
				
				case "Sprite_Comic_2":
					Sprite_Comic_2 = Monos[i] as UISprite;
					break;
				
				case "Sprite_Comic_3":
					Sprite_Comic_3 = Monos[i] as UISprite;
					break;
				
				case "Sprite_Comic_4":
					Sprite_Comic_4 = Monos[i] as UISprite;
					break;
				
				case "Lbl_BombTip":
					Lbl_BombTip = Monos[i] as UILabel;
					break;
				
				case "Btn_OK":
					if(Monos[i] as UIButton)
						Btn_OK = Monos[i] as UIButton;
					else if(Monos[i] as UIButtonDelegate)
						Btn_OK_Delegate = Monos[i] as UIButtonDelegate;
					break;
				case "Btn_OK_Lbl":
					Btn_OK_Lbl = Monos[i] as UILabel;
					break;
				
				case "Lbl_Message":
					Lbl_Message = Monos[i] as UILabel;
					break;
				case "Lbl_Title":
					Lbl_Title = Monos[i] as UILabel;
					break;
				
				case "Pnl_Message":
					Pnl_Message = Monos[i] as UIPanel;
					break;
				
				case "Btn_LoginGen":
					if(Monos[i] as UIButton)
						Btn_LoginGen = Monos[i] as UIButton;
					else if(Monos[i] as UIButtonDelegate)
						Btn_LoginGen_Delegate = Monos[i] as UIButtonDelegate;
					break;
				case "Btn_LoginFast":
					if(Monos[i] as UIButton)
						Btn_LoginFast = Monos[i] as UIButton;
					else if(Monos[i] as UIButtonDelegate)
						Btn_LoginFast_Delegate = Monos[i] as UIButtonDelegate;
					break;
				
				case "Btn_LoginFB":
					if(Monos[i] as UIButton)
						Btn_LoginFB = Monos[i] as UIButton;
					else if(Monos[i] as UIButtonDelegate)
						Btn_LoginFB_Delegate = Monos[i] as UIButtonDelegate;
					break;
				
				case "Btn_LoginTwitter":
					if(Monos[i] as UIButton)
						Btn_LoginTwitter = Monos[i] as UIButton;
					else if(Monos[i] as UIButtonDelegate)
						Btn_LoginTwitter_Delegate = Monos[i] as UIButtonDelegate;
					break;
				
				case "Btn_LoginKakao":
					if(Monos[i] as UIButton)
						Btn_LoginKakao = Monos[i] as UIButton;
					else if(Monos[i] as UIButtonDelegate)
						Btn_LoginKakao_Delegate = Monos[i] as UIButtonDelegate;
					break;
					
				// Only the delegate is taken from the guest login object; its button component is
				// not linked.
				case "Btn_kakao_Guest_Login":
					if(Monos[i] as UIButtonDelegate)
						Btn_kakao_Guest_Login_Delegate = Monos[i] as UIButtonDelegate;
					break;
					
				case "Pnl_kakao_Message":
					if(Monos[i] as UIPanel)
						Pnl_kakao_Message = Monos[i] as UIPanel;
					break;
					
				case "Btn_kakao_Cancel":
					if(Monos[i] as UIButtonDelegate)
						Btn_kakao_Cancel_Delegate = Monos[i] as UIButtonDelegate;
					break;
				case "Btn_kakao_OK":
					if(Monos[i] as UIButtonDelegate)
						Btn_kakao_OK_Delegate = Monos[i] as UIButtonDelegate;
					break;
					
				case "Lbl_kakao_Message":
					if(Monos[i] as UILabel)
						Lbl_kakao_Message = Monos[i] as UILabel;
					break;
				
				case "Btn_kakao_Cancel_Lbl":
					if(Monos[i] as UILabel)
						Btn_kakao_Cancel_Lbl = Monos[i] as UILabel;
					break;
				case "Btn_kakao_OK_Lbl":
					if(Monos[i] as UILabel)
						Btn_kakao_OK_Lbl = Monos[i] as UILabel;
					break;
				case "kakao_Lbl_Title":
					if(Monos[i] as UILabel)
						kakao_Lbl_Title = Monos[i] as UILabel;
					break;

				case "Lbl_PolicyAgree":
					Lbl_PolicyAgree = Monos[i] as UILabel;
					break;

				case "Btn_PolicyL":
					if(Monos[i] as UIButtonDelegate)
						Btn_PolicyL_Delegate = Monos[i] as UIButtonDelegate;
					break;
				case "Btn_PolicyR":
					if(Monos[i] as UIButtonDelegate)
						Btn_PolicyR_Delegate = Monos[i] as UIButtonDelegate;
					break;
				case "Chk_Policy":
					if(Monos[i] as UICheckbox)
						Chk_Policy = Monos[i] as UICheckbox;
					break;
				case "Lbl_PolicyL":
					Lbl_PolicyL = Monos[i] as UILabel;
					break;
				case "Lbl_PolicyR":
					Lbl_PolicyR = Monos[i] as UILabel;
					break;
				
				// These background sprites are linked by name like the rest, with no type guard.
				case "Btn_LoginKakao_BG":
					Btn_LoginKakao_BG = Monos[i] as UISprite;
					break;
				case "Btn_kakao_Guest_Login_BG":
					Btn_kakao_Guest_Login_BG = Monos[i] as UISprite;
					break;
			}
		}
	}
}
