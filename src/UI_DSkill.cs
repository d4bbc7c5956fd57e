/*
 * Shows the level, description and next-upgrade requirements of the skill whose level is
 * Main.SaveData.DSkillLv. It sends an upgrade request paid with stones or, when stones run short,
 * with gold after a confirmation box. CalcDSkillUpLimit derives both the required DrogenLv and the
 * stone cost from table parameter 68; the refresh and both payment paths call it.
 * RefreshDSkillUpInfo runs on each open. After a level-up it also flashes the title and shows a
 * light effect, and a coroutine that Update starts every frame clears the flag this sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_DSkill : UIBase
{
	public UIButtonDelegate Btn_BackDelegate;

	public UIButtonDelegate SSprite_BBGDelegate;

	public UILabel Lbl_DSkillInfo;

	public UILabel Lbl_DSkillTitle;

	public UIButtonScale BS_LblDSkillTitle;

	public UISprite Sprite_DSkillIcon;

	public UISprite Sprite_DSkillEffectIcon;

	public UIButtonDelegate Sprite_DSkillDelegate;

	public UILabel Lbl_DLvLimit;

	public UILabel Lbl_DLvMoney;

	public UISprite Sprite_Icon;

	private bool bFlashDSkillTitle;

	private RenderLight DSkillUpBtnLight;

	/// <summary>
	/// Built once on first use and shared by all instances.
	/// </summary>
	private static Dictionary<string, int> componentNameMap;

	private void StartComponentLinks()
	{
		MonoBehaviour[] componentsInChildren = base.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			string name = (componentsInChildren[i].gameObject).name;
			if (name != null)
			{
				if (UI_DSkill.componentNameMap == null)
				{
					Dictionary<string, int> strs = new Dictionary<string, int>(10)
					{
						{ "Lbl_DSkillInfo", 0 },
						{ "Lbl_DSkillTitle", 1 },
						{ "Sprite_DSkillIcon", 2 },
						{ "Sprite_DSkillEffectIcon", 3 },
						{ "Sprite_DSkill", 4 },
						{ "Lbl_DLvLimit", 5 },
						{ "Lbl_DLvMoney", 6 },
						{ "Sprite_Icon", 7 },
						{ "Btn_Back", 8 },
						{ "SSprite_BBG", 9 }
					};
					UI_DSkill.componentNameMap = strs;
				}
				int num = 0;
				if (UI_DSkill.componentNameMap.TryGetValue(name, out num))
				{
					switch (num)
					{
						case 0:
						{
							this.Lbl_DSkillInfo = componentsInChildren[i] as UILabel;
							break;
						}
						case 1:
						{
							// The title object carries both a label and a scale component, and
							// this sends each one to its own field by type.
							if (componentsInChildren[i] as UILabel)
							{
								this.Lbl_DSkillTitle = componentsInChildren[i] as UILabel;
							}
							else if (componentsInChildren[i] as UIButtonScale)
							{
								this.BS_LblDSkillTitle = componentsInChildren[i] as UIButtonScale;
							}
							break;
						}
						case 2:
						{
							this.Sprite_DSkillIcon = componentsInChildren[i] as UISprite;
							break;
						}
						case 3:
						{
							this.Sprite_DSkillEffectIcon = componentsInChildren[i] as UISprite;
							break;
						}
						case 4:
						{
							if (componentsInChildren[i] as UIButtonDelegate)
							{
								this.Sprite_DSkillDelegate = componentsInChildren[i] as UIButtonDelegate;
							}
							break;
						}
						case 5:
						{
							this.Lbl_DLvLimit = componentsInChildren[i] as UILabel;
							break;
						}
						case 6:
						{
							this.Lbl_DLvMoney = componentsInChildren[i] as UILabel;
							break;
						}
						case 7:
						{
							this.Sprite_Icon = componentsInChildren[i] as UISprite;
							break;
						}
						case 8:
						{
							if (componentsInChildren[i] as UIButtonDelegate)
							{
								this.Btn_BackDelegate = componentsInChildren[i] as UIButtonDelegate;
							}
							break;
						}
						case 9:
						{
							if (componentsInChildren[i] as UIButtonDelegate)
							{
								this.SSprite_BBGDelegate = componentsInChildren[i] as UIButtonDelegate;
							}
							break;
						}
					}
				}
			}
		}
	}

	public void Awake()
	{
		this.StartComponentLinks();
		this.Init();
	}

	/// <summary>
	/// Uses ref outputs so callers get the level requirement and the cost from one call.
	/// </summary>
	public void CalcDSkillUpLimit(ref int DLV, ref int StoneCost)
	{
		RParm parm = Main.TableManager.GetParm(68);
		// Level 1 or lower always needs DrogenLv 1. Above that, the requirement rises by one every
		// N1 levels. With N1 = 5, level 12 gives (12 - 1) / 5 + 1 = 3 by integer division.
		if (Main.SaveData.DSkillLv <= 1)
		{
			DLV = 1;
		}
		else
		{
			DLV = (Main.SaveData.DSkillLv - 1) / parm.N1 + 1;
		}
		float n3 = (float)parm.N3;
		// Cost is N2 plus the cube of the level times N3 percent, truncated and kept at least 1.
		// With N2 = 10, N3 = 50 and level 12, it is 10 + 1728 * 0.5 = 874.
		StoneCost = Mathf.Max(1, (int)(parm.N2 + Mathf.Pow((float)Main.SaveData.DSkillLv, 3f) * (n3 / 100f)));
	}

	public override void Close(UIButtonPlayAnimation AniPlayer)
	{
		if (Main.GameStatus == EGameStatus.ReStartGame)
		{
			base.Close();
		}
		else
		{
			base.Close(AniPlayer);
		}
	}

	private void DSkillLvUp_By_Money()
	{
		int num = 0;
		int num1 = 0;
		this.CalcDSkillUpLimit(ref num, ref num1);
		// Repeats the DrogenLv check, because this runs later from the message box's confirm
		// action.
		if (num > Main.SaveData.DrogenLv)
		{
			return;
		}
		int num2 = num1;
		// The gold price is read back from the text the message box shows, so it matches the
		// amount the player saw. If parsing fails, nothing is sent.
		if (!int.TryParse(Main.UIManager.UIMessageBox.Btn_Boost_Num.text, out num2))
		{
			Debug.LogError("Int32.TryParse could not parse to an int.\n");
			return;
		}
		// Not enough gold shows a second box and leaves the first one open.
		if (Main.SaveData.Gold < num2)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UI_HINT_UPGRADECLICK_006, null, 0);
			return;
		}
		if (Main.UIManager.UIMessageBox != null)
		{
			Main.UIManager.UIMessageBox.Close();
		}
		// This gold path sends 2, while the stone path in OnClick_DSkillBtn sends 1.
		Main.NetManage.SendMsg_018_010(2);
	}

	public void Init()
	{
		this.Btn_BackDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnCloseClick);
		this.SSprite_BBGDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnCloseClick);
		this.Sprite_DSkillDelegate.OnClick_Event = new UIButtonDelegate.eventHandler(this.OnClick_DSkillBtn);
		(((Component)this.Sprite_DSkillDelegate).gameObject).GetComponent<UIButton>().hover = Color.white;
		GlobalFunction.SetSprite(this.Sprite_DSkillIcon, "GS_014", string.Empty);
		GlobalFunction.SetSprite(this.Sprite_DSkillEffectIcon, "GS_000", string.Empty);
		GlobalFunction.SetSprite(this.Sprite_Icon, "P071", string.Empty);
	}

	public override void Open(UIButtonPlayAnimation AniPlayer)
	{
		base.Open(AniPlayer);
		this.RefreshDSkillUpInfo(false);
	}

	public void OnClick_DSkillBtn(object Sender, object e)
	{
		int num = 0;
		int num1 = 0;
		this.CalcDSkillUpLimit(ref num, ref num1);
		// Dragon level is checked before stones, so a player short on both sees only the level
		// error.
		if (num > Main.SaveData.DrogenLv)
		{
			GlobalFunction.MessageBox(CONSTSTRING.UI_LVUP_TECH_TITLE, CONSTSTRING.UI_LVUP_TECH_ERROR_DRAGONLV, null, 0);
			return;
		}
		if (num1 > Main.SaveData.Stone)
		{
			// When stones are short, the box offers a gold price converted from the stone cost,
			// and confirming runs DSkillLvUp_By_Money.
			GlobalFunction.MessageBox(UI_MessageBox.BoostKind.DSkillLvUp, CONSTSTRING.UI_HINT_UPGRADECLICK_009, CONSTSTRING.UPGRADEMODE_ERROR_DIAMONDS, num1.ToString(), Main.BuildingManager.Translate_MetalToMoney(num1).ToString(), new Action(this.DSkillLvUp_By_Money), null);
			return;
		}
		Main.NetManage.SendMsg_018_010(1);
	}

	private void OnCloseClick(object sender, object e)
	{
		Main.UIManager.CloseGameUI(70);
	}

	public void RefreshDSkillUpInfo(bool bIsLvUp = false)
	{
		// The upgrade button's parent is hidden once the level reaches 30 * N1, for example 150
		// when N1 is 5, and shown below that.
		if (Main.SaveData.DSkillLv >= 30 * Main.TableManager.GetParm(68).N1)
		{
			GlobalFunction.SetActiveCarefully(((Component)this.Sprite_DSkillDelegate.transform.parent).gameObject, false);
		}
		else
		{
			GlobalFunction.SetActiveCarefully(((Component)this.Sprite_DSkillDelegate.transform.parent).gameObject, true);
		}
		this.Lbl_DSkillTitle.text = string.Format("{0} LV{1}", "燄之龍息", Main.SaveData.DSkillLv);
		// The effect id is parameter 67's N3 plus the level minus one, so with N3 = 200 level 3
		// reads entry 202. The effect's explain field is parsed as a mail id, and that mail's
		// message becomes the description.
		ushort dSkillLv = (ushort)(Main.TableManager.GetParm(67).N3 + Main.SaveData.DSkillLv - 1);
		this.Lbl_DSkillInfo.text = Main.TableManager.GetMailData(Convert.ToUInt16(Main.TableManager.GetEffectData(dSkillLv).explain)).message;
		int num = 0;
		int num1 = 0;
		this.CalcDSkillUpLimit(ref num, ref num1);
		this.Lbl_DLvLimit.text = num.ToString();
		if (num <= Main.SaveData.DrogenLv)
		{
			// Dividing by 255 turns the 0-255 values into Unity's 0-1 range, about (0.31, 0.08,
			// 0.39, 1). Red marks an unmet requirement.
			this.Lbl_DLvLimit.color = new Color(80f, 20f, 100f, 255f) / 255f;
		}
		else
		{
			this.Lbl_DLvLimit.color = Color.red;
		}
		this.Lbl_DLvMoney.text = num1.ToString();
		if (num1 <= Main.SaveData.Stone)
		{
			this.Lbl_DLvMoney.color = new Color(80f, 20f, 100f, 255f) / 255f;
		}
		else
		{
			this.Lbl_DLvMoney.color = Color.red;
		}
		if (bIsLvUp)
		{
			// Starts the title flash. UpdateDSkillTitle undoes the hover and clears the flag.
			this.BS_LblDSkillTitle.OnHover(true);
			this.bFlashDSkillTitle = true;
			this.DSkillUpBtnLight = Main.RenderManager.ShowUILightObject(109, 1, ((Component)this.Lbl_DLvLimit.transform.parent).gameObject, ((Component)this.Lbl_DLvLimit.transform.parent).transform.position, ((Component)this.Lbl_DLvLimit.transform.parent).transform.position, 0);
			Transform transforms = (this.DSkillUpBtnLight.ParticleObj.transform).parent;
			// Offsets the effect's parent by (0, -12, -10) from where ShowUILightObject placed it.
			transforms.localPosition = transforms.localPosition + new Vector3(0f, -12f, -10f);
			Main.SoundManager.PlaySound(8);
		}
	}

	private IEnumerator UpdateDSkillTitle()
	{
		// Does nothing unless a level-up set the flag. When set, it waits for the end of the frame
		// and then 0.15 seconds before restoring the title's hover state.
		if (this.bFlashDSkillTitle)
		{
			if (this.bFlashDSkillTitle)
			{
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForSeconds(0.15f);
			this.BS_LblDSkillTitle.OnHover(false);
			this.bFlashDSkillTitle = false;
		}
	}

	public void Update()
	{
		// A new coroutine starts every frame; each one ends at once while the flag is clear.
		base.StartCoroutine(this.UpdateDSkillTitle());
	}
}
