/*
 * Helper routines shared across the game: they relay battle events to the combo speech panel,
 * animate label scale, open the message-box and payment screens, look up child components, route
 * loading progress to the right spinner, and build platform-specific folder paths and store or
 * bulletin addresses. Most UI helpers read the static Main managers, so those managers must exist
 * before the helpers are called. Every combo-talk helper returns early in replay battles and when
 * the combo panel is missing or closed, so a speech line is only shown during a live battle with
 * that panel open. The tail of the file handles the purchase callback, the sale-window check and
 * price text formatting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static partial class GlobalFunction
{
    #region

	/// <summary>
	/// Shows the death line for npcData's unit. The static UI_Combo.GeneralClass is written before
	/// TalkDieNow is called, and ComboTalkByAttker resets it to 0, so whichever of the two ran last
	/// decides the value left there.
	/// </summary>
	public static void ComboTalkDie(DataInfo npcData, byte generalClass)
	{
		// Main.FightDataManager is read before the UIManager null checks, so it must already exist
		// whenever any combo helper is called.
		if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay)
		{
			return;
		}
		if (Main.UIManager == null)
		{
			return;
		}
		if (Main.UIManager.UICombo == null)
		{
			return;
		}
		if (!Main.UIManager.UICombo.Opened)
		{
			return;
		}

		// Written only after every guard has passed, so an early return leaves the previous
		// GeneralClass in place.
		UI_Combo.GeneralClass = generalClass;
		string Icon = GlobalFunction.GetUnitPicName(npcData.ID);
		Main.UIManager.UICombo.TalkDieNow(Icon, npcData.ArmyType);
	}

	/// <summary>
	/// 有人被處死
	/// </summary>
	public static void ComboTalkByAttker(BattleUnit Atker, byte BeAtkerType)
	{
		// Decides from the attacker's ArmyType and the BeAtkerType code whether the attacker
		// speaks. Army types 1, 2 and 3 each react to one other code (1 to 2, 2 to 3, 3 to 1), and
		// types 6 and 7 react to a fixed set of codes. Any other army type shows nothing.
		if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay)
		{
			return;
		}
		if (Main.UIManager == null)
		{
			return;
		}
		if (Main.UIManager.UICombo == null)
		{
			return;
		}
		if (!Main.UIManager.UICombo.Opened)
		{
			return;
		}

		// Reset to 0 so a class value left by ComboTalkDie does not carry over to this line.
		UI_Combo.GeneralClass = 0;

		// The speech is tagged by side: true only when the attacker's Color equals the scene's
		// blue color, and false for every other color.
		bool _IsBlue = false;
		if (Atker.Color == Main.SceneManager.ColorBlue)
		{
			_IsBlue = true;
		}
		// ArmyType is read from TableData, while the icon name below comes from Data.ID, so both
		// must be filled in on the attacker.
		DataInfo Info = Atker.TableData;
		//1漆黑 2光明 3烈火
		switch (Info.ArmyType)
		{
			//漆黑
			case 1:

				//火
				if (BeAtkerType == 2)
				{
					// Example: an attacker with ArmyType 1 and BeAtkerType 2 reaches this call;
					// the same attacker with BeAtkerType 3 shows nothing.
					string PicName = GlobalFunction.GetUnitPicName(Atker.Data.ID);
					Main.UIManager.UICombo.TalkNow(PicName, (byte)Atker.TableData.ArmyType, _IsBlue, false);
				}
				break;
			//光明
			case 2:
				//漆黑
				if (BeAtkerType == 3)
				{
					string PicName = GlobalFunction.GetUnitPicName(Atker.Data.ID);
					Main.UIManager.UICombo.TalkNow(PicName, (byte)Atker.TableData.ArmyType, _IsBlue, false);
				}
				break;
			//烈火
			case 3:
				//光明
				if (BeAtkerType == 1)
				{
					string PicName = GlobalFunction.GetUnitPicName(Atker.Data.ID);
					Main.UIManager.UICombo.TalkNow(PicName, (byte)Atker.TableData.ArmyType, _IsBlue, false);
				}
				break;
			//孩子
			case 6:
			// Types 6 and 7 share one branch and speak only for codes 11, 14, 15 and 17 to 23;
			// code 16 is not in the list and stays silent.
			case 7:
				//!!!集火數量不達成 不發言
				//GeneralSkill 集火
				//集火數量自訂 能力使用者 風速 混亂
				if (
					BeAtkerType == 11 ||//能力被破
					BeAtkerType == 14 ||//風速死
					BeAtkerType == 15 ||//集火
					BeAtkerType == 17 ||//混亂
					BeAtkerType == 18 ||//奈亞風速
					BeAtkerType == 19 ||//奈亞能力破
					BeAtkerType == 20 ||//圖騰世界樹
					BeAtkerType == 21 ||//圖騰 巨石陣
					BeAtkerType == 22 ||//圖騰 泰坦高塔
					BeAtkerType == 23//圖騰 怨靈墓地
				)
				{
					string PicName = GlobalFunction.GetUnitPicName(Atker.Data.ID);
					Main.UIManager.UICombo.TalkNow(PicName, (byte)Atker.TableData.ArmyType, _IsBlue, false);
				}
				break;
		}
	}


	/// <summary>
	/// [開始]全伺服器的將領派出發言(角色能力AlsoCombo觸動)
	/// 戰鬥中有人被處死
	/// </summary>
	public static void ComboTalkNow(string IconName, byte ArmyType, bool IsBlue, bool IsFlagGirlFirstTalk = false)
	{
		// Passes the caller's icon and side straight to the combo panel, adding the flag-girl
		// first-talk flag. Unlike ComboTalkByAttker, it does not change UI_Combo.GeneralClass.
		if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay)
		{
			return;
		}
		// ArmyType 30 is muted once the saved DrogenLv reaches the N3 value of table parameter 66.
		// Example: with N3 = 5, levels 0 to 4 still speak and level 5 or higher returns here.
		if (ArmyType == 30)
		{
			if (Main.SaveData.DrogenLv >= Main.TableManager.GetParm(66).N3)
			{
				return;
			}
		}
		if (Main.UIManager == null)
		{
			return;
		}
		if (Main.UIManager.UICombo == null)
		{
			return;
		}
		if (!Main.UIManager.UICombo.Opened)
		{
			return;
		}
		Main.UIManager.UICombo.TalkNow(IconName, ArmyType, IsBlue, false, IsFlagGirlFirstTalk);
	}
	/// <summary>
	/// [結束]全伺服器的將領派出發言(角色能力AlsoCombo觸動)
	/// 戰鬥中有人被處死
	/// </summary>
	public static void ClearComboTalk()
	{
		// Clears the speech on the combo panel under the same replay and open-panel guards as the
		// talk calls, so in a replay nothing is cleared.
		if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay)
		{
			return;
		}
		if (Main.UIManager == null)
		{
			return;
		}
		if (Main.UIManager.UICombo == null)
		{
			return;
		}
		if (!Main.UIManager.UICombo.Opened)
		{
			return;
		}
		Main.UIManager.UICombo.ClearTalk();
	}

	/// <summary>
	/// 戰鬥中 尚未派出將領前 旗女發言
	/// </summary>
	public static void FlagGirlTalk()
	{
		// Beginner mission battles are checked first, so the flag girl never speaks there,
		// whatever the replay state or level.
		if (Main.FightDataManager.IsBeginerMissionBattle)
		{
			return;
		}
		if (Main.FightDataManager.BattleKind == FightDataManage.Kind.Replay)
		{
			return;
		}
		// Uses the same DrogenLv against parameter 66 N3 cut-off as ArmyType 30 in ComboTalkNow,
		// so both lines stop at the same level.
		if (Main.SaveData.DrogenLv >= Main.TableManager.GetParm(66).N3)
		{
			return;
		}
		if (Main.UIManager == null)
		{
			return;
		}
		if (Main.UIManager.UICombo == null)
		{
			return;
		}
		if (!Main.UIManager.UICombo.Opened)
		{
			return;
		}
		Main.UIManager.UICombo.FlagGirlTalk();
	}

    /// <summary>
    /// 公會戰
    /// </summary>
	public static void GuildStoryTalk()
	{
        // Only the GuildStroyBattle kind passes. Because this check replaces the replay check, a
        // replay's kind never equals it and is also filtered out here.
        if (Main.FightDataManager.BattleKind != FightDataManage.Kind.GuildStroyBattle)
        {
            return;
        }
		if (Main.UIManager == null)
		{
			return;
		}
		if (Main.UIManager.UICombo == null)
		{
			return;
		}
		if (!Main.UIManager.UICombo.Opened)
		{
			return;
		}
		Main.UIManager.UICombo.GuildStoryTalk();
	}
    /// <summary>
    /// 公會戰
    /// </summary>
	public static void FinishGuildStoryTalk()
	{
        // Pairs with GuildStoryTalk and uses the same battle-kind and panel guards, so the finish
        // call is dropped in every case where the start call would be.
        if (Main.FightDataManager.BattleKind != FightDataManage.Kind.GuildStroyBattle)
        {
            return;
        }
		if (Main.UIManager == null)
		{
			return;
		}
		if (Main.UIManager.UICombo == null)
		{
			return;
		}
		if (!Main.UIManager.UICombo.Opened)
		{
			return;
		}
		Main.UIManager.UICombo.FinishGuildStoryTalk();
	}

	#endregion
	#region 90% 極進

    /// <summary>
    /// Moves the label's uniform scale one step toward EndSize per call and returns true once it is
    /// there, so it is meant to be called every frame until it returns true. StartSize only sets
    /// the rate and is never written to the scale. Example: Start 1, End 2, NeedTime 0.5 and
    /// deltaTime 0.02 give a step of (1 / 0.5) × 0.02 = 0.04, about 25 calls.
    /// </summary>
    public static bool ScaleLableSize(UILabel Lbl, int StartSize, int EndSize, float NeedTime)
    {
        if (Lbl == null)
        {
            return false;
        }

        // Only the x component is checked, on the assumption that all three axes are kept equal by
        // this method.
        if (Lbl.transform.localScale.x == EndSize)
        {
            return true;
        }

        // A zero or negative duration snaps straight to EndSize and avoids dividing by zero below.
        if (NeedTime <= 0)
        {
            Lbl.transform.localScale = new Vector3(EndSize, EndSize, EndSize);
            return true;
        }

        // The step is the total change divided by NeedTime and scaled by this frame's time. Its
        // sign gives the direction, so shrinking works the same way as growing.
        float ScalSpeed = ((EndSize - StartSize) / NeedTime) * Time.deltaTime;
        Lbl.transform.localScale += new Vector3(ScalSpeed, ScalSpeed, ScalSpeed);

        // Any overshoot is clamped back to EndSize in the direction of travel, so the scale never
        // ends past the target and the true result appears on the clamping frame.
        if (ScalSpeed > 0)
        {
            if (Lbl.transform.localScale.x > EndSize)
            {
                Lbl.transform.localScale = new Vector3(EndSize, EndSize, EndSize);
                return true;
            }
        }
        else
        {
            if (Lbl.transform.localScale.x < EndSize)
            {
                Lbl.transform.localScale = new Vector3(EndSize, EndSize, EndSize);
                return true;
            }
        }

        return false;
    }

		/// <summary>
		/// Every MessageBox overload first opens game UI 14 and only then calls a Setup variant on
		/// UIMessageBox, so the panel is shown before it is configured. The one-argument-pair form
		/// defaults close to true.
		/// </summary>
		public static void MessageBox(string title, string message)
		{
			MessageBox(title, message, true);
		}

		public static void MessageBox(string title, string message, bool close)
		{
			Main.UIManager.ShowGameUI(14, true);
			Main.UIManager.UIMessageBox.Setup(title, message, close);
		}

        /// <summary>
        /// When showLight is above 0, a light effect is attached to the message box at its own
        /// position shifted 0.1 units along negative z, used for both the start and the end
        /// position.
        /// </summary>
        public static void MessageBox(string title, string message, System.Action okDelegate, ushort showLight = 0)
        {
			Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.Setup(title, message, okDelegate);

            if (showLight > 0)
            {
                if (Main.UIManager.UIMessageBox == null)
                {
                    return;
                }
                Main.RenderManager.ShowUI_TOP2D_LightObject(showLight, 1, Main.UIManager.UIMessageBox.gameObject, Main.UIManager.UIMessageBox.gameObject.transform.position + new Vector3(0f, 0f, -1f * 0.1f), Main.UIManager.UIMessageBox.gameObject.transform.position + new Vector3(0f, 0f, -1f * 0.1f), 0);
            }
        }

        public static void MessageBox(string title, string message, System.Action okDelegate, System.Action cancelDelegate)
        {
			Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.Setup(title, message, okDelegate, cancelDelegate);
        }

		public static void MessageBox(string title, string message, string picMessage, string picNum, string picName, System.Action okDelegate, System.Action cancelDelegate)
		{
			Main.UIManager.ShowGameUI(14, true);
			Main.UIManager.UIMessageBox.Setup(title, message, picMessage, picNum, picName, okDelegate, cancelDelegate);
		}

		/// <summary>
		/// Two-button form with caller-chosen labels, a texture name, and CanClose defaulting to
		/// true.
		/// </summary>
		public static void MessageBox(string title, string message, string LeftButtonName, string RightbuttonName, System.Action LeftButtonDelegate,System.Action RightDelegate, string TextureName, bool CanClose = true)
		{
			Main.UIManager.ShowGameUI(14, true);
			Main.UIManager.UIMessageBox.Setup(title, message, LeftButtonName, RightbuttonName, LeftButtonDelegate, RightDelegate, TextureName, CanClose);
		}

        public static void MessageBox(string title, string message, string btnOK, string btnCancrl, System.Action okDelegate, System.Action cancelDelegate)
        {
			Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.Setup(title, message, btnOK, btnCancrl, okDelegate, cancelDelegate);
		}

        public static void MessageBox(UI_MessageBox.BoostKind kind, string title, string message, string money, System.Action okDelegate, System.Action cancelDelegate)
        {
			Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.Setup(kind, title, message, money, okDelegate, cancelDelegate);
        }

        public static void MessageBox(UI_MessageBox.BoostKind kind, string title, string message, string CostStone, string money, System.Action okDelegate, System.Action cancelDelegate = null)
        {
			Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.Setup(kind, title, message, CostStone, money, okDelegate, cancelDelegate);
        }

        public static void MessageBox(string title, string message, System.Action okDelegate, System.Action cancelDelegate, bool canGetDiamond)
        {
			Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.Setup(title, message, okDelegate, cancelDelegate, canGetDiamond);
        }

        /// <summary>
        /// Setup receives CostStone ahead of CostFood, the reverse of this method's own parameter
        /// order, so a change on either side must keep that mapping in mind.
        /// </summary>
        public static void MessageBox(UI_MessageBox.BoostKind kind, string title, string message, string CostFood, string CostStone, string money, System.Action okDelegate, System.Action cancelDelegate)
        {
			Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.Setup(kind, title, message, CostStone, CostFood, money, okDelegate, cancelDelegate);
        }

        /// <summary>
        /// aType defaults to MsgBox_TreasureTypes.None, and the Valkyria overloads rely on that
        /// default when they fall back to this one.
        /// </summary>
        public static void MessageBox(RNet_Reward_Treasure[] treasure, bool canClose, System.Action finish = null, MsgBox_TreasureTypes aType = MsgBox_TreasureTypes.None)
        {
			Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.Setup(treasure, canClose, finish, aType);
        }

		public static void MessageBox(RNet_Reward_Treasure[] treasure, bool canClose, bool IsValkyria, System.Action finish=null)
		{
			// A false IsValkyria routes to the plain treasure overload with aType None, so only
			// the Valkyria path calls SetupValkyria.
			if (IsValkyria)
			{
				Main.UIManager.ShowGameUI(14, true);
				Main.UIManager.UIMessageBox.SetupValkyria(treasure, canClose, finish);
			}
			else
			{
				GlobalFunction.MessageBox(treasure, canClose, finish);
			}
		}

		public static void MessageBox(RNet_Reward_Treasure[] treasure, bool canClose, bool IsValkyria, bool IsChallenge, System.Action finish = null, string vStr = null)
		{
			if (IsValkyria)
			{
				Main.UIManager.ShowGameUI(14, true);
				Main.UIManager.UIMessageBox.SetupValkyria(treasure, canClose, finish);

				// A non-null vStr always replaces the congratulation text. Otherwise IsChallenge
				// chooses between two fixed texts, the challenge one being the longer exclamation.
				if(vStr == null)
				{
					if (IsChallenge)
					{
						Main.UIManager.UIMessageBox.Valkyria_Label_Congratulations.text = "恭喜! 你獲得寶箱了!";
					}
					else
					{
						Main.UIManager.UIMessageBox.Valkyria_Label_Congratulations.text = "恭喜你獲得寶箱";
					}
				}
				else
				{
					Main.UIManager.UIMessageBox.Valkyria_Label_Congratulations.text = vStr;
				}
			}
			else
			{
				GlobalFunction.MessageBox(treasure, canClose, finish);
			}
		}

        public static void MessageBox(byte buyID, string title, System.Action buy)
        {
			Main.UIManager.ShowGameUI(14, true);
            Main.UIManager.UIMessageBox.Setup(buyID, title, buy);
        }

				/// <summary>
				/// Calls Setup2, which takes a single okText in place of a title and message pair.
				/// </summary>
				public static void MessageBox2(string title, string okText, System.Action okDelegate, System.Action cancelDelegate)
				{
						Main.UIManager.ShowGameUI(14, true);
						Main.UIManager.UIMessageBox.Setup2(title, okText, okDelegate, cancelDelegate);
				}

		/// <summary>
		/// 女武神寶箱
		/// </summary>
		public static void MessageBoxValkyriaTalk(string message, bool closeEvent)
		{
			Main.UIManager.ShowGameUI(14, true);
			Main.UIManager.UIMessageBox.SetupValkyriaTalk(message, closeEvent);
		}

		/// <summary>
		/// 公會技能
		/// </summary>
		public static void MessageBoxGuildSKillUI(string title, byte lv, string info, byte effectSet9)
		{
			Main.UIManager.ShowGameUI(14, true);
			Main.UIManager.UIMessageBox.SetupGuildSKillUI(title, lv, info, effectSet9);
		}

        /// <summary>
        /// Opens game UI 45 rather than 14 and configures UIPayment, so it does not share the
        /// message-box panel with the other helpers.
        /// </summary>
        public static void PaymentBox(string second_Lb, System.Action firstDelegate, System.Action secondDelegate)
        {
			Main.UIManager.ShowGameUI(45, true);
			
			Main.UIManager.UIPayment.Setup(second_Lb, firstDelegate, secondDelegate);
        }
        public static void ChangeGeneralBox(string title, UI_MessageBox.GenralHandler handler)
        {
			Main.UIManager.ShowGameUI(14, true);

            Main.UIManager.UIMessageBox.SetupChangeAtkGeneral(title, handler);
        }

		public static void GeneralSkillExplainBox()
		{
			Main.UIManager.ShowGameUI(14, true);

			Main.UIManager.UIMessageBox.SetupGeneralSkillExplan();
		}

	    public static void SkillLaunch()
        {
            Main.UIManager.ShowGameUI(14, true);

            Main.UIManager.UIMessageBox.SetupSkillSetting();
	    }

	    /// <summary>
	    /// Finds the direct or path-named child childName under node and stores its T component in
	    /// reference. A null or empty name, or a null node, only logs an error and leaves reference
	    /// unchanged.
	    /// </summary>
	    public static void FetchComponent<T>(GameObject node, ref T reference, string childName) where T : MonoBehaviour
	    {
	        // childName is null or empty?
	        if (string.IsNullOrEmpty(childName))
	        {
	            Debug.LogError(@"Argument ""childName"" is null or empty.");
	            return;
	        }

	        // root is null?
	        if (node == null)
	        {
	            Debug.LogError(@"Argument ""root"" can not be null.");
	            return;
	        }

	        // target is valid?
	        if (reference != null)
	        {
	            // An existing reference only produces a warning. It is still overwritten below
	            // whenever the child is found, even if that child has no T and the result is null.
	            Debug.LogWarning(string.Format(@"Target ""{0}"" is already exist. If getting component succeed, it will be replaced.", reference.name));
	        }

	        // get component type.
	        var componentType = typeof (T);

	        // find node.
	        var target = node.transform.Find(childName);
	        // When the child is missing, reference keeps its previous value, so callers must still
	        // null-check it afterwards.
	        if (target == null)
	        {
	            Debug.LogWarning(string.Format(@"""{0}"" is not found in ""{1}"". Auto-create.", childName, node.name));
	        }
	        else
	        {
	            reference = target.GetComponent<T>();
	        }
	    }

	    /// <summary>
	    /// Reads T from node itself. Unlike the named-child overload, node is not null-checked, so
	    /// a null node throws on the transform access.
	    /// </summary>
	    public static void FetchComponent<T>(GameObject node, ref T reference) where T : MonoBehaviour
	    {
	        // target is valid?
	        if (reference != null)
	        {
	            Debug.LogWarning(string.Format(@"Target ""{0}"" is already exist. If getting component succeed, it will be replaced.", reference.name));
	        }

	        // reference is always overwritten here, set to null when node has no T, and the
	        // warning below reports that case.
	        var target = node.transform;
	        reference = target.GetComponent<T>();
	        if (reference == null)
	        {
	            Debug.LogWarning(string.Format(@"""{0}"" is missing! at ""{1}"". Auto-create.", typeof (T).Name, node.name));
	        }
	    }

        /// <summary>
        /// The progress helpers call UIManager's UILoadingCircle when UIManager exists, and
        /// otherwise use the UILoadingCircle reachable from GlobalFunction. This lets progress be
        /// counted before the UI manager is created.
        /// </summary>
        public static void CountProgress(IProgress progress)
        {
            if (Main.UIManager == null)
            {
                GlobalFunction.UILoadingCircle.CountProgress(progress);
            }
            else
            {
                Main.UIManager.UILoadingCircle.CountProgress(progress);
            }
        }

        public static void EnqueueProgress(IProgress progress)
        {
            if (Main.UIManager == null)
            {
                GlobalFunction.UILoadingCircle.EnqueueProgress(progress);
            }
            else
            {
                Main.UIManager.UILoadingCircle.EnqueueProgress(progress);
            }
        }

        public static void RemoveProgress(IProgress progress)
        {
            if (Main.UIManager == null)
            {
                GlobalFunction.UILoadingCircle.RemoveProgress(progress);
            }
            else
            {
                Main.UIManager.UILoadingCircle.RemoveProgress(progress);
            }
        }

        /// <summary>
        /// Locks progress on whichever loading circle is active, following the same
        /// UIManager-or-fallback choice as the enqueue and remove helpers.
        /// </summary>
        public static void StartProgress()
        {
            if (Main.UIManager == null)
            {
                UILoadingCircle.LockProgress();
            }
            else
            {
                Main.UIManager.UILoadingCircle.LockProgress();
            }
        }

        /// <summary>
        /// The FTP variants prefer UIManager.UIFTP and fall back to the loading circle when either
        /// UIManager or UIFTP is null, so a progress item can go to different receivers depending
        /// on when it is enqueued.
        /// </summary>
        public static void FTP_EnqueueProgress(IProgress progress)
        {
            if (Main.UIManager == null)
            {
                GlobalFunction.UILoadingCircle.EnqueueProgress(progress);
            }
            else
            {
                if (Main.UIManager.UIFTP == null)
                {
                    GlobalFunction.UILoadingCircle.EnqueueProgress(progress);
                }
                else
                {
                    Main.UIManager.UIFTP.EnqueueProgress(progress);
                }
            }
        }
        public static void FTP_RemoveProgress(IProgress progress)
        {
            if (Main.UIManager == null)
            {
                GlobalFunction.UILoadingCircle.RemoveProgress(progress);
            }
            else
            {
                if (Main.UIManager.UIFTP == null)
                {
                    GlobalFunction.UILoadingCircle.RemoveProgress(progress);
                }
                else
                {
                    Main.UIManager.UIFTP.RemoveProgress(progress);
                }
            }
        }
        public static void FTP_StartProgress()
        {
            if (Main.UIManager == null)
            {
                UILoadingCircle.LockProgress();
            }
            else
            {
                if (Main.UIManager.UIFTP == null)
                {
                    UILoadingCircle.LockProgress();
                }
                else
                {
                    Main.UIManager.UIFTP.LockProgress();
                }
            }
        }
        public static void FTP_ResetProgress()
        {
            if (Main.UIManager == null)
            {
                UILoadingCircle.ResetProgress();
            }
            else
            {
                if (Main.UIManager.UIFTP == null)
                {
                    UILoadingCircle.ResetProgress();
                }
                else
                {
                    Main.UIManager.UIFTP.ResetProgress();
                }
            }
        }

        /// <summary>
        /// Creates an NGUI label under FatherObj with font -3 from UIManager, a local position of
        /// zero, an outline effect, and the parent's layer.
        /// </summary>
        public static UILabel Add_Label(GameObject FatherObj, int Size)
        {
            var Obj = NGUITools.AddWidget<UILabel>(FatherObj);

            Obj.font = Main.UIManager.GetFont(-3);

            Obj.gameObject.transform.localPosition = Vector3.zero;
            // Size scales x and y only; z stays 1.
            Obj.transform.localScale = new Vector3(Size, Size, 1);
            // Copying the parent's layer keeps the new widget in the same camera-culling layer as
            // its parent.
            Obj.gameObject.layer = FatherObj.layer;
            Obj.effectStyle = UILabel.Effect.Outline;
            return Obj;
        }

        public static UISprite Add_Sprite(GameObject FatherObj)
        {
            var Obj = NGUITools.AddWidget<UISprite>(FatherObj);
            Obj.gameObject.transform.localPosition = Vector3.zero;
            Obj.gameObject.layer = FatherObj.layer;
            return Obj;
        }

        /// <summary>
        /// XOR is true only when the current activeSelf differs from state, so SetActive runs only
        /// on a real change. The return value reports whether one happened. Example: an inactive
        /// object with state true gets activated and returns true; calling again returns false.
        /// </summary>
        public static bool SetActiveCarefully(this GameObject go,bool state )
        {
            if ( go.activeSelf ^ state )
            {
                go.SetActive( state );
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// The z part of the 3D cross product of two 2D vectors. A positive value means rhs turns
        /// counter-clockwise from lhs, and zero means they are parallel. Example: (1,0) × (0,1) =
        /// 1.
        /// </summary>
        public static float Cross( this Vector2 lhs , Vector2 rhs )
        {
            return lhs.x * rhs.y - lhs.y * rhs.x;
        }

		/// <summary>
		/// Replaces the saved battle-record array with 20 fresh entries and the message set with a
		/// new one. Holders of the old array keep the old records.
		/// </summary>
		public static void ClearMailRecord()
		{
			// New array rather than clearing in place, and every slot is filled below, so no entry
			// is ever left null.
			Main.SaveData.Mail.BattleRecord = new RDBBattleRecord[20];
			for (int i = 0; i < Main.SaveData.Mail.BattleRecord.Length; i++)
			{
				Main.SaveData.Mail.BattleRecord[i] = new RDBBattleRecord();
			}
			Main.SaveData.Mail.MessageS = new RDBMessageS();
		}

        /// <summary>
        /// The build target is fixed at 1, so every parameterless path, version, store and bulletin
        /// helper resolves through case 1 of its kind-based overload.
        /// </summary>
        public static byte GetNowBuildTarget()
        {
            return 1;
        }

        public static string GetBundleFolder()
        {
            return GetBundleFolder2(GetNowBuildTarget());
        }

        /// <summary>
        /// Kinds 1 to 4 select the Android, IOS, Standalone and Webplayer subfolders. Any other
        /// kind yields an empty string, which callers must handle. Example: GetBundleFolder() gives
        /// dataPath + "/Bundles/Android/".
        /// </summary>
        public static string GetBundleFolder2(byte kind)
        {
            switch (kind)
            {
                case 1: return Application.dataPath + "/Bundles/Android/";
                case 2: return Application.dataPath + "/Bundles/IOS/";
                case 3: return Application.dataPath + "/Bundles/Standalone/";
                case 4: return Application.dataPath + "/Bundles/Webplayer/";
                default: return string.Empty;
            }
        }

        public static string GetMakeDownloadFileFolder()
        {
            return GetMakeDownloadFileFolder(GetNowBuildTarget());
        }

        /// <summary>
        /// Adds a version folder from GetClientVer(kind). Example: kind 2 gives dataPath +
        /// "/MakeDLFile/IOS/" + that version + "/".
        /// </summary>
        public static string GetMakeDownloadFileFolder(byte kind)
        {
            switch (kind)
            {
                case 1: return Application.dataPath + "/MakeDLFile/Android/" + GetClientVer(kind) + "/";
                case 2: return Application.dataPath + "/MakeDLFile/IOS/" + GetClientVer(kind) + "/";
                case 3: return Application.dataPath + "/MakeDLFile/Standalone/" + GetClientVer(kind) + "/";
                case 4: return Application.dataPath + "/MakeDLFile/Webplayer/" + GetClientVer(kind) + "/";
                default: return string.Empty;
            }
        }


        public static string GetstreamingAssetsPath()
        {
            return GetstreamingAssetsPath(GetNowBuildTarget());
        }

        public static string GetstreamingAssetsPath(byte kind)
        {
            switch (kind)
            {

                case 1: return Application.streamingAssetsPath + "/Android/";
                case 2: return Application.streamingAssetsPath + "/IOS/";
                case 3: return Application.streamingAssetsPath + "/Standalone/";
                case 4: return Application.streamingAssetsPath + "/Webplayer/";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Sits under Application.dataPath rather than streamingAssetsPath, so GetstreamingPath and
        /// GetstreamingAssetsPath point to different roots.
        /// </summary>
        public static string SreamingPath()
        {
            return Application.dataPath + "/Streaming";
        }

        public static string GetstreamingPath()
        {
            return GetstreamingPath(GetNowBuildTarget());
        }

        public static string GetstreamingPath(byte kind)
        {
            switch (kind)
            {
                case 1: return SreamingPath() + "/Android/";
                case 2: return SreamingPath() + "/IOS/";
                case 3: return SreamingPath() + "/Standalone/";
                case 4: return SreamingPath() + "/Webplayer/";
                default: return string.Empty;
            }
        }

        public static string GetpersistentDataPath()
        {
            return GetpersistentDataPath(GetNowBuildTarget());
        }

        public static string GetpersistentDataPath(byte kind)
        {
            switch (kind)
            {
                case 1: return Application.persistentDataPath + "/Android/";
                case 2: return Application.persistentDataPath + "/IOS/";
                case 3: return Application.persistentDataPath + "/Standalone/";
                case 4: return Application.persistentDataPath + "/Webplayer/";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Loads come from the persistent data folder for the fixed build target, that is
        /// persistentDataPath + "/Android/".
        /// </summary>
        public static string GetLoadFolder()
        {
            return GetpersistentDataPath();
        }

        /// <summary>
        /// Only stores the two message numbers on NetManage. Nothing is sent from here.
        /// </summary>
        public static void SetMsgAction(int _Main, int _Sec)
        {
            Main.NetManage.MainNO = _Main;
            Main.NetManage.SecNo = _Sec;
        }


        public static string GetClientLanguage()
        {
            return Application.systemLanguage.ToString();
        }

        public static string GetInstaller()
        {
            return "com.android";
        }

        public static string GetClientVer()
        {
            return GetClientVer(GetNowBuildTarget());
        }

        /// <summary>
        /// Every known kind returns the same version string. Unknown kinds return empty, which also
        /// empties the version part of GetMakeDownloadFileFolder.
        /// </summary>
        public static string GetClientVer(byte kind)
        {
            switch (kind)
            {
                case 1: return ("2.1.2");
                case 2: return ("2.1.2");
                case 3: return ("2.1.2");
                case 4: return ("2.1.2");
                default: return string.Empty;
            }
        }

        public static string GetDownloadWeb()
        {
            return GetDownloadWeb(GetNowBuildTarget());
        }

        /// <summary>
        /// Each case joins a store address prefix with an app identifier. Kind 4 and unknown kinds
        /// fall to the default and return an empty string.
        /// </summary>
        public static string GetDownloadWeb(byte kind)
        {
            switch (kind)
            {
                case 1:
                    return (string.Format("{0}{1}", "market://details?id=", "YOUR_BUNDLE_IDENTIFIER"));
                case 2:
                    // iOSVersion below always returns float.MinValue, so this test is always false
                    // and kind 2 always builds the second, older-style address.
                    if (iOSVersion >= 7)
                    {
                        return (string.Format("{0}{1}", "itms-apps://itunes.apple.com/app/id", "YOUR_APP_STORE_ID"));
                    }
                    else
                    {
                        return (string.Format("{0}{1}", "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=", "YOUR_APP_STORE_ID"));
                    }
                case 3:
                    return (string.Format("{0}{1}", "http://market.android.com/details?id=", "YOUR_BUNDLE_IDENTIFIER"));
                default: return (string.Empty);
            }
        }

        public static string GetBulletin()
        {
            return GetBulletin(GetNowBuildTarget());
        }

        /// <summary>
        /// Kinds 1, 2 and 4 share one bulletin address. Kind 3 returns plain text rather than an
        /// address, so code opening it as a page must expect that.
        /// </summary>
        public static string GetBulletin(byte kind)
        {
            switch (kind)
            {
                
                case 1: return ("http://notice.example/bulletin/?z=1/");
                case 2:return ("http://notice.example/bulletin/?z=1/");
                case 3: return ("emty builletin");
                case 4: return ("http://notice.example/bulletin/?z=1/");
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Counts a touch as a click when it lasted under 0.3 seconds and moved less than 35
        /// pixels, with that distance scaled by dpi / 100 on screens of 100 dpi or more. Example:
        /// at 200 dpi the limit becomes 70 pixels.
        /// </summary>
        public static bool CheckClickMode(float TouchTime, Vector2 TouchPos, Vector2 lastTouchPosition)
        {
            if (Screen.dpi < 100)
            {
                return (Time.time - TouchTime < 0.3f && Vector2.Distance(TouchPos, lastTouchPosition) < 35);
            }
            else
            {
                float Factor = Screen.dpi / 100;
                return (Time.time - TouchTime < 0.3f && Vector2.Distance(TouchPos, lastTouchPosition) < (35 * Factor));
            }
        }

        /// <summary>
        /// Both bounds are converted with the engine-tools time helper and compared to local time,
        /// inclusive on both ends: a product is buyable at exactly its start or end time.
        /// </summary>
        public static bool IsProductBuyable(double tmpST, double tmpET)
        {
            DateTime stDT = LanmeLor.Memory.EngineTools.DelphiToCSharpTime(tmpST);
            DateTime edDT = LanmeLor.Memory.EngineTools.DelphiToCSharpTime(tmpET);

            if (DateTime.Now < stDT || DateTime.Now > edDT)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks flags 66, 67 and 68 as a sequence: none set gives product 21, only 66 gives 22,
        /// and 66 plus 67 gives 23.
        /// </summary>
        public static SaleProductData GetCanBuildSData()
        {
            if (!Main.SaveData.FlagS.GetFlag_Infinity(66) && !Main.SaveData.FlagS.GetFlag_Infinity(67) && !Main.SaveData.FlagS.GetFlag_Infinity(68))
            {
                return Main.TableManager.GetSaleProductData(21);
            }
            else
                if (Main.SaveData.FlagS.GetFlag_Infinity(66) && !Main.SaveData.FlagS.GetFlag_Infinity(67) && !Main.SaveData.FlagS.GetFlag_Infinity(68))
            {
                return Main.TableManager.GetSaleProductData(22);
            }
            else
                if (Main.SaveData.FlagS.GetFlag_Infinity(66) && Main.SaveData.FlagS.GetFlag_Infinity(67) && !Main.SaveData.FlagS.GetFlag_Infinity(68))
            {
                return Main.TableManager.GetSaleProductData(23);
            }
            else
            {
                //給個不能買的售價檔(無此項商品ID)
                SaleProductData data = default(SaleProductData);
                // Every other combination, such as 67 set without 66 or 68 set, ends here with an
                // ID 0 record as the not-buyable marker.
                data.ID = 0;
                return data;
            }
        }

        #region iOS Version


        /// <summary>
        /// Fixed at float.MinValue, so every version check against it fails.
        /// </summary>
        public static float iOSVersion { get { return float.MinValue; } } // always return not ios for editor error
        #endregion

        #region AzureWebService Callback
        /// <summary>
        /// Handles the purchase service's reply. "0" sends message 001_080 and continues; "2"
        /// returns at once with nothing logged or sent; any other text, including an empty one,
        /// shows the failure box and continues.
        /// </summary>
        public static void WebServiceResult(string text)
        {
            if (text == "0") Main.NetManage.SendMsg_001_080();
            else if(String.Compare(text,"2") == 0) return;
            else
            {
                MessageBox("購買", string.Format("儲值失敗", text), null);
            }
            // Revenue is looked up from the store's current product ID (1 to 4 map to fixed USD
            // amounts, others to 0). It is only used when the reply is "0".
            float revenue=0;
            switch (Main.UIManager.UIOnlineStore.CurProductID)
            {
                case 1: revenue = 4.99f; break;
                case 2: revenue = 9.99f; break;
                case 3: revenue = 19.99f; break;
                case 4: revenue = 49.99f; break;
                default: revenue = 0f; break;
            }

            var purchaseParameters = new Dictionary<string, object>();
            purchaseParameters["Cash Flow Response"] = text; //撥款回應
            purchaseParameters["fb_content_id"] = Main.UIManager.UIOnlineStore.CurProductID;    //產品ID
            purchaseParameters["fb_num_items"] = Main.UIManager.UIOnlineStore.CurProductDia;  //產品天鑽數量
            // A "0" reply logs a purchase with the FB SDK; every other reply that gets this far
            // logs a "Purchase Fail" event. Both are skipped when FB is not initialized.
            switch (text)
            {
                case "0":
                    // Log an app event
                    if(FB.IsInitialized)
                    {
                        FB.AppEvents.LogPurchase(
                                            revenue
                                           , "USD"
                                            , purchaseParameters);
                    }
                     break;
				default:
					if (FB.IsInitialized)
					{
						FB.AppEvents.LogEvent(
						   "Purchase Fail", null, purchaseParameters);
					}
				    break;
            }

            // An empty reply is reported as -1, and any other reply is parsed as an integer.
            // Example: "0" sends 0, "" sends -1.
            if (text == string.Empty) 
            {
                Main.NetManage.SendMsg_001_040(-1);
            }
            else 
            {
                Main.NetManage.SendMsg_001_040(Convert.ToInt32(text));
            }
        }
        #endregion

        /// <summary>
        /// Does nothing until SaveData.GameStart is set, so a purchase requested before the game
        /// starts is dropped.
        /// </summary>
        public static void PurchaseMyCard(string ntd,string product) 
        {
            if(!Main.SaveData.GameStart) return;
            CashFlowManage.BuyMyCardItem(ntd, product);
        }

		public static void PuPuAPI_Purcahse(PrivoZoAPI.PrivoZoPurchase purchase)
		{
		}

        /// <summary>
        /// Turns a store price string into display text. A zero price, including a null input,
        /// becomes the loading placeholder; a ".00" ending is dropped; other values are kept as
        /// they are. Example: "12345.00" becomes "12345", and on the single-store platforms it then
        /// becomes "₩12,345".
        /// </summary>
        public static string PriceFormat(string price)
        {
            string priceStr = price;
			string result = price;
            // Null is treated as "0.00", which then matches the zero case below and shows the
            // loading text.
            if (priceStr == null)
                priceStr = "0.00";

			string[] splitStr = priceStr.Split('.');

            if (splitStr.Length > 1)
            {
				if (splitStr[1] == "00" && splitStr[0] == "0")
				{
					result = "讀取中";
				}
				else if (splitStr[1] == "00")
                {
					result = splitStr[0];
                }
				else
                {
					result = priceStr;
                }
            }
            else
            {
				if (splitStr[0] == "0")
				{
					result = "讀取中";
				}
				else
				{
					result = priceStr;
				}
            }

            // Only the GOOGLE_ONLY and APPLE_ONLY platforms get digit grouping and the won sign;
            // every other platform returns result unchanged.
            switch(GLOBALCONST.STORE_PLATFORM)
            {
                case StoreKind.GOOGLE_ONLY:
                case StoreKind.APPLE_ONLY:
                    {
						string temp = result;
						// Commas are inserted from the right using positions counted on the
						// unmodified copy. Each insert lands left of the earlier ones, so those
						// positions stay valid. Example: "1234567" takes an insert at 4 and then
						// at 1, giving "1,234,567".
						for (int i = 1; i <= (temp.Length - 1) / 3; i++)
						{
							result = result.Insert(temp.Length - (3 * i), ",");
						}

						// The currency sign is added last so it is not counted in the comma
						// positions.
						result = result.Insert(0, '₩'.ToString());
                    }
                    break;
            }

            return result;
        }

    #endregion
}
