/*
 * Plays a one-time UI light effect and sound whenever the battle message style changes. SetUIStyle
 * writes a static style that any code can set. Each instance's Update compares it with the style
 * that instance last showed and acts once per change, so setting the same style again replays
 * nothing. Battle start waits for the loading screen when it can register with it.
 */
using UnityEngine;

public class UI_BattleMessage : UIBase {
	
	public const int STYLE_NONE 			= 0;
	public const int STYLE_BATTLESTART	 	= 1;
	public const int STYLE_BOSSSHOW 		= 2;
	public const int STYLE_BATTLEEND 		= 3;
	public const int STYLE_BATTLEWIN 		= 4;
	public const int STYLE_DRAGONSKILL_SHOW	= 5;//近戰龍技能
	public const int STYLE_DRAGONCOIN_SHOW	= 6;//遠程龍技能
	
	/// <summary>
	/// Static and shared across instances; _NowShowStyle starts at -1, so the first Update always
	/// handles the current style, even STYLE_NONE.
	/// </summary>
	static int _NowStyle = 0;
	int _NowShowStyle = -1;

	public void Awake()
	{
	}
	
	public static void SetUIStyle( int Style )
	{
		//如果現在的樣式與要切換的樣式相同就不更動
		if( _NowStyle == Style )
			return;
		
		_NowStyle = Style;
	}
	
	public void Update()
	{
		if( _NowShowStyle == _NowStyle )
			return;
		
		_NowShowStyle = _NowStyle;
		
		//style run
		switch( _NowShowStyle )
		{
		case STYLE_NONE:
			break;
		case STYLE_BATTLESTART:

			//新手助攻偷襲回放戰鬥，幾乎等於空襲回放戰鬥！
			if(Main.FightDataManager.BeginerAmbushReplay == 1)
			{
				// If the loading screen accepts the callback, FadeIn runs later. If it does not
				// and loading has already finished, FadeIn runs now. If registration fails while
				// loading is unfinished, nothing plays.
				if( (Main.UIManager.UILoading.RegisterLoadingEvent( Main.FadeCamera.FadeIn ) == false ) && 
					(Main.UIManager.UILoading.IsLoadingFinish == true ) )
				{
					Main.FadeCamera.FadeIn();
				}
			}
			else
			{
				if( (Main.UIManager.UILoading.RegisterLoadingEvent( PlayBattleStartLight ) == false ) && 
					(Main.UIManager.UILoading.IsLoadingFinish == true ) )
				{
					PlayBattleStartLight ();
				}
			}
			break;
		case STYLE_BOSSSHOW:			
			Main.RenderManager.ShowUILightObject( 53, 1, gameObject, transform.position, transform.position, 0 );
			Main.SoundManager.PlaySound( 15 );
			break;
		case STYLE_BATTLEEND:
			//新手助攻偷襲回放戰鬥，幾乎等於空襲回放戰鬥！
			if(Main.FightDataManager.BeginerAmbushReplay == 1)
			{			
					Main.FadeCamera.FadeOut();
					// A handler is added each time this case runs. When the fade-out completes, it
					// switches to the beginner info UI and then destroys the fade camera.
					Main.FadeCamera.FadOutIsdone += delegate()
					{
						UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, 108);//108飛龍訓練：新兵即將上戰場

						if(Main.UIManager.UIBeginer != null)
						{
							//忘記怎麼跑淡出
							Main.UIManager.UIBeginer.FakeCameraFadOutSprite.SetActiveRecursively(true);
						}
						
						Main.UIManager.ShowGameUI( (int)UI_NUM.UI_BEIGINER,true );
						Destroy(Main.FadeCamera);
					};				
			}
			else
			{
				Main.RenderManager.ShowUILightObject( 52, 1, gameObject, transform.position, transform.position, 0 );
				Main.SoundManager.PlayLoseSound ();
			}
			
			break;
		case STYLE_BATTLEWIN:
			
				Main.RenderManager.ShowUILightObject( 51, 1, gameObject, transform.position, transform.position, 0 );
				Main.SoundManager.PlayWinSound ();
			
			break;
		case STYLE_DRAGONSKILL_SHOW:
			
			EffectData Effect = Main.TableManager.GetEffectData(Main.FightDataManager.DragonSkillStatus);
			// Skill effects with a light ID of 0 or less play neither light nor sound.
			if( Effect.LightID_ALL > 0 )
			{
				Main.RenderManager.ShowUILightObject( Effect.LightID_ALL, 1, gameObject, transform.position, transform.position, 0 );
				Main.SoundManager.PlaySound( 15 );
			}
			
			break;
		case STYLE_DRAGONCOIN_SHOW:
			
			Main.RenderManager.ShowUILightObject( 82, 1, gameObject, transform.position, transform.position, 0 );
			Main.SoundManager.PlaySound( 15 );
			
			break;
		}
		
	}
	
	/// <summary>
	/// Also handed to the loading screen as a callback, so it may run after Update has returned.
	/// </summary>
	void PlayBattleStartLight ()
	{
		Main.RenderManager.ShowUILightObject( 50, 1, gameObject, transform.position, transform.position, 0 );	
		Main.SoundManager.PlaySound( 16 );
	}		
}
