/*
 * Runs a three-wave troop battle one frame at a time and holds helper types used by the fight code
 * and by some UI screens. TrojanWarProcess is called each frame and moves TrojanStatus through
 * countdown, wave announcement, troop dispatch, fighting and result. Trojan_FrameCount times each
 * state and Trojan_WaveCount counts the gap intervals. TrojanWarEnd reports the outcome and leaves
 * the machine in WaitData. The other types stand alone: cooldown counters that tick per call, a
 * floating combo label, an item-gain overlay, and two MonoBehaviours that turn server time or
 * pointer presses into callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

//ALL FIGHT DATA
public partial class FightDataManage : IGameReStart
{
    public enum status
    {
        None,
        WaitData,//等待伺服器資料   
        ViewCity,//切換視角至要塞
        StartBattle,//戰鬥開始
        Battle,//進行中
        ShowBoss,//撥放Boss出現動畫
        ShowBossSkill,//撥放Boss技能動畫
        ShowBossEnd,//撥放Boss結束
        ShowDragonCoin,//龍族銅龍幣動畫
        ShowDragonCoinEnd,//龍族銅龍幣動畫結束
        ShowDragonSkill,//龍族召喚技能動畫
        ShowDragonSkillEnd,//龍族召喚技能動畫結束
        BattleFinish,//進行結束
        BattleCount,//進行倒數
        HeroTaunt,//英雄：嘲諷叫陣！」
        ShowBossTauntStart,//撥放Boss嘲諷動畫
        ShowBossTauntEnd,//撥放Boss嘲諷動畫結束
        OpeningTauntStart,
        OpeningTauntEnd,
        BossDying,
        BossDyingOver,
    }

    public enum Kind
    {
        Mission,//副本
        PVP,//競技
        Replay,//再戰
        GloryBattle,//軍團戰
        Alliance,//聖戰
        Challenge,//攻城戰
        Explore,//探索
        GuildBattle,//公會戰
        BattleSelf,//動畫
        GMfight,//測試戰
        GuildStroyBattle,//史詩戰
        Education,//兌換戰
        Trojanwar,
    }
    /// <summary>
    /// Pvp 類型
    /// </summary>
    public enum PvpKind : byte
    {
        None,
        Normal,//普通競技場
        Retry,//重試
        Mission,//冒險
        Revenge,//復仇
        Alliance,//聯盟聖戰
        Glory,//榮耀記錄
        Challenge,//城主爭奪
        Guild,//公會戰
        BattleSelf,//動畫
        GuildStroy,//史詩
        Rank,//排名
    }

    public enum ExitKind
    {
        None,
        Mission,//副本
        PVP,//競技
        Replay,//再戰
        GloryBattle,//軍團戰
        Alliance,//聖戰
        Challenge,//攻城戰
        Explore,//探索
        GuildBattle,//公會戰
        BattleSelf,//動畫
        GMfight,//測試戰
        GuildStroyBattle,//史詩戰
        Education,//兌換戰
    }

    /// <summary>
    /// The numeric values matter: Wave_1, Wave_2 and Wave_3 are 2, 3 and 4, and TrojanWarProcess
    /// subtracts 2 from them to index the wave proclamation table, so adding or reordering members
    /// before Wave_3 shifts those indices.
    /// </summary>
    public enum TrojanwarStatusList
    {
        Start,//開始倒數時中
        Battle,//進行中
        Wave_1,//第一波兵團中
        Wave_2,//第二波兵團中
        Wave_3,//第三波兵團中
        BattleResult,//戰鬥結果
        BattleEnd,//真實結束
        WaitData,//等待回送戰鬥
        None,
    }

    /// <summary>
    /// Start, the wave states and Battle reset Trojan_FrameCount when their timer fires, so each of
    /// their timers starts from zero; BattleResult moves on without resetting it.
    /// </summary>
    void TrojanWarProcess()
    {
        switch(TrojanStatus)
        {
            case TrojanwarStatusList.Start:
                ++Trojan_FrameCount;
                // After TroJan_StartBattle countdown frames the first wave is announced;
                // Trojan_WaveCount is set to 1 here so that Battle can pick the next wave from it.
                if(Trojan_FrameCount == TroJan_StartBattle)
                {
                    TrojanStatus = TrojanwarStatusList.Wave_1;
                    Main.UIManager.UIBattleTime.DisplayGeneralBuff(Trojan_WaveCount, cachedTrojanAtker, cachedTrojanDefer);
                    Trojan_FrameCount = 0;
                    Trojan_WaveCount = 1;
                }
                break;
            case TrojanwarStatusList.Wave_1:
            case TrojanwarStatusList.Wave_2:
            case TrojanwarStatusList.Wave_3:
                ++Trojan_FrameCount;
                // The first frame of a wave state shows the announcement and frame
                // TroJan_WaveFrame sends the troops; because of the else-if, troops are only sent
                // when TroJan_WaveFrame is greater than 1.
                if(Trojan_FrameCount == 1)
                {
                    Main.UIManager.ShowGameUI(25, true, false);
                    // Wave_1..Wave_3 are 2..4, so this gives 0, 1 or 2: Wave_2 (3) minus 2 is 1
                    // and picks the second entry, which is looked up as mail data for the message
                    // text.
                    int MailIndexIndex = (int)TrojanStatus - 2;
                    Main.UIManager.UICombo.FlagGirlSay(Main.TableManager.GetMailData(GLOBALCONST.TrojanWar_Wave_Proclaim[MailIndexIndex]).message);
                }
                else if(Trojan_FrameCount == TroJan_WaveFrame)
                {
                    // Both sides get the troops stored for the current wave, attacker flagged true
                    // and defender false; control then returns to Battle, which waits
                    // TroJan_WaveGapSec frames before the next wave.
                    RNet_TrojanBattleInfo a_攻方 = cachedTrojanAtker.GetTroopByWave(TrojanStatus);
                    RNet_TrojanBattleInfo d_防方 = cachedTrojanDefer.GetTroopByWave(TrojanStatus);
                    Trojan_SendWave(a_攻方, true);
                    Trojan_SendWave(d_防方, false);
                    TrojanStatus = TrojanwarStatusList.Battle;
                    Trojan_FrameCount = 0;

                    // Both taunt triggers are re-armed here, so each taunt can fire at most once
                    // per wave.
                    Trojan_NeedDirtyWord_HalfPeople = true;
                    Trojan_NeedDirtyWord_NoPeople = true;

                    Main.FightDataManager.RefreshHPBar();
                }
                break;
            case TrojanwarStatusList.Battle:
                // Within this method _FrameCount advances only in Battle, so countdown and
                // announcement frames are not counted in it.
                ++_FrameCount;
                ++Trojan_FrameCount;
                // On the gap frame the fight updates in the else branch are skipped. Count 1 and 2
                // launch waves 2 and 3, counts 3 to 11 only advance the counter, and count 12
                // decides by HP. Trace: after wave 3 the count is 3, so nine quiet gaps pass and
                // the tenth gap after wave 3 is judged.
                if(Trojan_FrameCount == TroJan_WaveGapSec)
                {
                    switch(Trojan_WaveCount)
                    {
                        case 1:
                            TrojanStatus = TrojanwarStatusList.Wave_2;
                            Main.UIManager.UIBattleTime.DisplayGeneralBuff(Trojan_WaveCount, cachedTrojanAtker, cachedTrojanDefer);
                            break;
                        case 2:
                            TrojanStatus = TrojanwarStatusList.Wave_3;
                            Main.UIManager.UIBattleTime.DisplayGeneralBuff(Trojan_WaveCount, cachedTrojanAtker, cachedTrojanDefer);
                            break;
                        case 12:
                            Main.FightDataManager.RefreshHPBar();
                            // Time-out verdict: when the red HP slider is below 0.5 the defender
                            // record is passed as winner; at 0.5 or above the attacker record is
                            // passed.
                            if( Main.UIManager.UIBattleTime.Slider_RedHP.sliderValue < 0.5f){
                                TrojanWarEnd(cachedTrojanDefer);
                            }else{
                                TrojanWarEnd(cachedTrojanAtker);
                            }
                            break;
                    }
                    // The reset and increment also run after a verdict, but TrojanStatus is
                    // WaitData by then, so Battle no longer runs.
                    Trojan_FrameCount = 0;
                    ++Trojan_WaveCount;

                }
                else
                {
                    // Ordinary fight frame: the update routines run in this fixed order.
                    updateCombo();
                    updateComboTalk();
                    updateDepthTable();
                    updateFrame_Atk();
                    updateFrame_BattlePoint();
                    updateFrame_Move();
                    updateFrame_Other();

                    // Wiping out a side ends the fight only once all three waves have been sent;
                    // before that, the next wave refills an empty side. If both lists are empty,
                    // the attacker check runs first and the defender wins.
                    if(Trojan_WaveCount >= 3)
                    {
                        if(Main.SceneManager.AttackerList.Count == 0)
                        {
                            TrojanWarEnd(cachedTrojanDefer);
                        }
                        else if(Main.SceneManager.DefancerList.Count == 0)
                        {
                            TrojanWarEnd(cachedTrojanAtker);
                        }
                    }
                    //end signal
                    if(Trojan_NeedDirtyWord_HalfPeople)
                    {
                        // Half-strength taunt: when a side falls to its limit, a line plays from
                        // the opposing NPC, keyed as P plus three digits (NPC_ID 7 gives P007).
                        // Both checks run before the flag matters again, so both sides can taunt
                        // in the same frame.
                        if(Main.SceneManager.AttackerList.Count <= Trojan_DirtyLimit_Atk)
                        {
                            Main.UIManager.ShowGameUI(25, true, false);
                            Main.UIManager.UICombo.DirtyWordTime(string.Format("P{0:000}", cachedTrojanDefer.RankInfo.NPC_ID), false, 0);
                            Trojan_NeedDirtyWord_HalfPeople = false;
                        }
                        if(Main.SceneManager.DefancerList.Count <= Trojan_DirtyLimit_Def)
                        {
                            Main.UIManager.ShowGameUI(25, true, false);
                            Main.UIManager.UICombo.DirtyWordTime(string.Format("P{0:000}", cachedTrojanAtker.RankInfo.NPC_ID), true, 0);
                            Trojan_NeedDirtyWord_HalfPeople = false;
                        }
                    }
                        
                    // Same pattern when a side reaches zero, with last argument 1 instead of 0; it
                    // runs after the win checks, so the taunt still shows on the frame that ends
                    // the fight.
                    if(Trojan_NeedDirtyWord_NoPeople)
                    {
                        if(Main.SceneManager.AttackerList.Count == 0)
                        {
                            Main.UIManager.ShowGameUI(25, true, false);
                            Main.UIManager.UICombo.DirtyWordTime(string.Format("P{0:000}", cachedTrojanDefer.RankInfo.NPC_ID), false, 1);
                            Trojan_NeedDirtyWord_NoPeople = false;
                        }
                        if(Main.SceneManager.DefancerList.Count == 0)
                        {
                            Main.UIManager.ShowGameUI(25, true, false);
                            Main.UIManager.UICombo.DirtyWordTime(string.Format("P{0:000}", cachedTrojanAtker.RankInfo.NPC_ID), true, 1);
                            Trojan_NeedDirtyWord_NoPeople = false;
                        }
                    }
                }
                break;
            case TrojanwarStatusList.BattleResult:
                // Counts on from whatever Trojan_FrameCount already holds until TroJan_WaveGapSec,
                // then hands over to BattleEnd.
                ++Trojan_FrameCount;
                if(Trojan_FrameCount == TroJan_WaveGapSec)
                {
                    TrojanStatus = TrojanwarStatusList.BattleEnd;
                }
                break;
            case TrojanwarStatusList.BattleEnd:
                // Status is cleared before EndBattle, so the next call finds None, which no case
                // handles, and EndBattle runs only once from here.
                TrojanStatus = TrojanwarStatusList.None;
                EndBattle();
                break;
            case TrojanwarStatusList.WaitData:
                // WaitData does nothing here; the machine stays idle until TrojanStatus is given
                // another value.
                break;
        }
    }

    /// <summary>
    /// Reports the result and freezes the wave machine. The winner is found by comparing
    /// RankInfo.ID with the attacker's, so if both records share an ID the attacker counts as
    /// winner. The message carries the defender ID and the attacker-won flag; play speed returns to
    /// 1 and the same flag is stored for UI_BattleCount.
    /// </summary>
    void TrojanWarEnd(RNet_TrojanPvpInfo aWinner)
    {
        bool aisWinner = aWinner.RankInfo.ID == cachedTrojanAtker.RankInfo.ID;
        Main.NetManage.SendMsg_003_030(cachedTrojanDefer.RankInfo.ID, aisWinner);
        
        Trojan_PlaySpeed = 1;
        TrojanStatus = TrojanwarStatusList.WaitData;
        UI_BattleCount.Trojan_Result_IsWin = aisWinner;
    }

    /// <summary>
    /// Fires the DefDragonSkillID dragon skill through the call that takes no coin.
    /// </summary>
    private void hc()
    {
        UseDragonSkillWithoutCoin(DefDragonSkillID);
    }

    /// <summary>
    /// Moves the manager status straight to ShowBossTauntEnd.
    /// </summary>
    private void hd()
    {
        _ManageStatus = status.ShowBossTauntEnd;
    }

    /// <summary>
    /// Floating hit-count label; NewCombo must run first, because Clear, AddCombo and SetPos all
    /// use the label and tween it creates.
    /// </summary>
    private class RComboData
    {
        /// <summary>
        /// Counts up to 4 stay hidden, so the label first appears on the fifth hit.
        /// </summary>
        private const int SHOWCOMBO = 4;

        /// <summary>
        /// Milestone counts: hitting one of these starts the pop from the large size and plays the
        /// combo sound. The 0 entry never matches, because AddCombo checks only counts above
        /// SHOWCOMBO.
        /// </summary>
        static readonly List<int> COMBO_LEVEL = new List<int>()
        { 0 ,
        5 , 6 , 7 ,
        10 , 11 , 12  ,
        20 , 21 , 22 ,
        50 , 51 , 52 ,
        100 , 101 , 102 ,
        150 , 151 , 152 ,
        200 , 201 , 202 ,
        300 , 301 , 302 ,
        400 , 401 , 402 ,
        500 , 501 , 502};

        const string COMBONAME = "ComboObject";
        public byte PosX;
        public byte PosY;
        public int ComboFrame;
        public int ComboNumber;//display
        public UILabel Lable;
        public TweenScale Scale;
        static Vector3 SIZE_NORMAL = new Vector3(22, 22, 22);
        static Vector3 SIZE_LEVEL_1 = new Vector3(36, 36, 36);
        static Vector3 SIZE_LEVEL_2 = new Vector3(76, 76, 76);
        static Color COLOR_LEVEL_1 = Color.white;

        public void NewCombo()
        {
            // The label is parented to the RenderLight object and takes its layer, so it renders
            // with that object; it starts hidden with empty text.
            GameObject tarobj = new GameObject();
            tarobj.name = COMBONAME;
            tarobj.transform.parent = GlobalFunction.RenderLight.transform;
            tarobj.layer = tarobj.transform.parent.gameObject.layer;
            tarobj.transform.localScale = Vector3.one;
            GlobalFunction.SetCameraRotate(tarobj);
            Lable = tarobj.AddComponent<UILabel>();
            Lable.pivot = UIWidget.Pivot.Bottom;
            Lable.font = Main.UIManager.GetFont(-5);
            // The tween pops from 36 down to 22 in 0.3 s; AddCombo and Clear swap its start size
            // per hit.
            Scale = GlobalFunction.SetTweenScale(Lable.gameObject, UITweener.Style.Once, UITweener.Method.EaseInOut, 0.3f, SIZE_LEVEL_1, SIZE_NORMAL);
            GlobalFunction.SetTweenAlpha(Lable.gameObject, UITweener.Style.Once, UITweener.Method.EaseInOut, 0.5f, 0.5f, 1, 0);
            Lable.text = string.Empty;
            Lable.color = COLOR_LEVEL_1;
            GlobalFunction.SetActiveCarefully(Lable.gameObject, false);
        }
        public void Clear()
        {
            // 255 marks no position, so the next SetPos call with any tile other than (255, 255)
            // moves the label.
            PosX = 255;
            PosY = 255;
            ComboFrame = 0;
            ComboNumber = 0;
            Lable.text = string.Empty;
            Lable.color = COLOR_LEVEL_1;
            Scale.from = SIZE_LEVEL_1;
        }
        public void AddCombo()
        {
            ComboNumber++;
            // Each hit sets ComboFrame TroJan_StartBattle frames past the current frame, so every
            // hit pushes it forward.
            ComboFrame = GlobalFunction.FrameCount + FightDataManage.TroJan_StartBattle;
            if (ComboNumber > SHOWCOMBO)
            {
                // Hit 5 or 10 uses the 76 size and plays the sound, while hit 8 uses 36 silently;
                // the text becomes the count plus H, e.g. 12H, and the tween replays.
                if (COMBO_LEVEL.Contains(ComboNumber))
                {
                    Scale.from = SIZE_LEVEL_2;
                    Main.SoundManager.PlayComboSound();
                }
                else
                {
                    Scale.from = SIZE_LEVEL_1;
                }
                Lable.text = string.Format("{0}H", ComboNumber);
                GlobalFunction.TweenTargetEvent(Lable.gameObject, true);
            }
        }
        public void SetPos(byte X, byte Y)
        {
            // Skips the camera math when the tile is unchanged.
            if (PosX == X && PosY == Y) return;
            PosX = X;
            PosY = Y;
            Vector3 pos = GlobalFunction.GetSceneViewPosition(X, Y, 2);
            // Pulls the label 300 units toward the camera and shifts it 90 up and 45 right in
            // camera space.
            pos = pos - GlobalFunction.MainCamera.transform.forward * 300f + GlobalFunction.MainCamera.transform.up * 90 + GlobalFunction.MainCamera.transform.right * 45;
            Lable.transform.position = pos;
        }
    }

    /// <summary>
    /// Per-skill cooldown counted in calls to RunColdDown. As a struct it is copied on assignment,
    /// so calling StartColdDown or RunColdDown on a copied local leaves the stored value unchanged.
    /// </summary>
    private struct CanCastMagic
    {
        public ushort ID;
        public int ColdDown;
        public int MaxColdDown;
        public bool Colding;
        public ushort GuildSkillSound;
        public byte Energy;

        public void Init(ushort SkillID, int ColdDownMax)
        {
            ID = SkillID;
            SetColdDownMax(ColdDownMax);
        }

        /// <summary>
        /// Clear keeps MaxColdDown; only Init or SetColdDownMax change it.
        /// </summary>
        public void Clear()
        {
            ID = 0;
            ColdDown = 0;
            Colding = false;
            GuildSkillSound = 0;
            Energy = 0;
        }

        public void SetColdDownMax(int Value)
        {
            // The amount is scaled by TroJan_StartBattle, so Value 3 becomes 3 ×
            // TroJan_StartBattle ticks; setting a new maximum also stops any running cooldown.
            MaxColdDown = Value * FightDataManage.TroJan_StartBattle;
            ColdDown = 0;
            Colding = false;
        }

        public void StartColdDown()
        {
            ColdDown = MaxColdDown;
            Colding = true;
        }

        public void RunColdDown()
        {
            // Counts down one tick per call and clears Colding at zero: with MaxColdDown 2,
            // StartColdDown gives 2, then 1, then 0 with Colding false. When idle, ColdDown is
            // held at 0.
            if (Colding)
            {
                ColdDown--;
                if (ColdDown <= 0) Colding = false;
            }
            else
                ColdDown = 0;
        }
        public float fillAmount()
        {
            // 1 - (Max - Cold) / Max equals Cold / Max, the fraction still to wait: 30 left of 90
            // gives 0.333, and idle gives 0.
            if (Colding)
                return 1f - ((float)(MaxColdDown - ColdDown) / (float)MaxColdDown);
            else
                return 0f;
        }
    }

    /// <summary>
    /// Fixed-size set of skill cooldowns. MagicSkill is a class, so the indexer hands out a shared
    /// reference and changes made through it persist, unlike CanCastMagic.
    /// </summary>
    private class MagicSkillS
    {
        MagicSkill[] magicSkill;
        public class MagicSkill
        {
            public ushort ID;
            public int ColdDown;
            public int MaxColdDown;
            public bool Colding;

            public MagicSkill() { ID = 0; ColdDown = 0; MaxColdDown = 0; Colding = false; }

            public void Clear()
            {
                ID = 0;
                ColdDown = 0;
                Colding = false;
            }

            public void Init(ushort SkillID, int ColdDownMax)
            {
                ID = SkillID;
                SetColdDownMax(ColdDownMax);
            }

            public void SetColdDownMax(int Value)
            {
                MaxColdDown = Value * FightDataManage.TroJan_StartBattle;
                ColdDown = 0;
                Colding = false;
            }

            public void StartColdDown()
            {
                ColdDown = MaxColdDown;
                Colding = true;
            }

            public void RunColdDown()
            {
                if (Colding)
                {
                    ColdDown--;
                    if (ColdDown <= 0) Colding = false;
                }
                else
                    ColdDown = 0;
            }
            public float fillAmount()
            {
                if (Colding)
                    return 1f - ((float)(MaxColdDown - ColdDown) / (float)MaxColdDown);
                else
                    return 0f;
            }
        }

        public MagicSkillS(int size)
        {
            // Every slot is filled here, so lookups return an object unless the setter stores
            // null; an index outside 0..size-1 throws.
            magicSkill = new MagicSkill[size];
            for (int i = 0; i < magicSkill.Length; i++)
                magicSkill[i] = new MagicSkill();
        }

        public MagicSkill this[int index]
        {
            get { return magicSkill[index]; }
            set { magicSkill[index] = value; }
        }

        public void Clear()
        {
            for (int i = 0; i < magicSkill.Length; i++)
                magicSkill[i].Clear();
        }

        public int Count()
        {
            return magicSkill.Length;
        }


        public float Get_SkillfillAmount(int index)
        {
            return magicSkill[index].fillAmount();
        }

        public bool Get_SkillColding(int index)
        {
            return magicSkill[index].Colding;
        }
        public int Get_SkillColdDown(int index)
        {
            return magicSkill[index].ColdDown;
        }

        public int Get_SkillMaxColdDown(int index)
        {
            return magicSkill[index].MaxColdDown;
        }

        /// <summary>
        /// Unlike StartColdDown, this sets both the maximum and the current count to the scaled
        /// value and starts cooling at once.
        /// </summary>
        void Set_SkillColdDown(int index, int Value)
        {
            magicSkill[index].MaxColdDown = Value * FightDataManage.TroJan_StartBattle;
            magicSkill[index].ColdDown = Value * FightDataManage.TroJan_StartBattle;
            magicSkill[index].Colding = true;
        }

        /// <summary>
        /// Advances every slot one tick; idle slots only have their count pinned to 0.
        /// </summary>
        public void Run_SkillColdDown()
        {
            for (int i = 0; i < magicSkill.Length; i++)
                magicSkill[i].RunColdDown();
        }
    }
}

#region MergeGainItem
/// <summary>
/// Holds a start and an end string, both set by the constructor.
/// </summary>
public class NameWhiteListTypes
{
    public string StrStart;
    public string StrEnd;
    public NameWhiteListTypes(string sStart, string sEnd)
    {
        StrStart = sStart;
        StrEnd = sEnd;
    }
}
/// <summary>
/// 強化棉花戰鬥顯示如果是其他介面記得增加
/// </summary>
public class MergeGainItem
{
    /// <summary>
    /// Host screen of the overlay; it stays null when a constructor returns before Init, and
    /// ActAfterAll and the click handler need Init to have run.
    /// </summary>
    public GameObject UIObj = null;
    public UISprite Sprite_MergeGainItem;
    public UISprite Sprite_MergeGainItemBG;
    public UISprite Sprite_MergeGainItemBlackBG;
    public RenderLight Light_MergeGainItem;
    public UIButtonDelegate BlackBGDelegate;
    /// <summary>
    /// Optional callback, invoked after the overlay has been torn down by a click.
    /// </summary>
    public BeginerManage.delegateOnMainChange OnClose = null;

    /// <summary>
    /// Picks the host screen by ID: 60, 12 and 19 map to the merge, inventory and mailbox screens,
    /// and any other ID returns without building. An exception while reaching the screen is caught
    /// and logged, and nothing is built.
    /// </summary>
    public MergeGainItem(int UI_ID, UInt16 ItemID)
    {
        GameObject mnObj;
        try
        {
            switch(UI_ID)
            {
                case 60:
                    mnObj = Main.UIManager.UIMerge.gameObject;
                    break;
                case 12:
                    mnObj = Main.UIManager.UIPlayerInventory.gameObject;
                    break;
                case 19:
                    mnObj = Main.UIManager.UIMailBox.gameObject;
                    break;
                default:
                    return;
            }
        }
        catch
        {
            Debug.LogError("錯誤 : 傻傻的   介面沒開");
            return;
        }
        Init(mnObj, ItemID);
    }
    public MergeGainItem(GameObject mObj , UInt16 ItemID)
    {
        // A null host leaves the object unbuilt.
        if(mObj == null)
            return;
        Init(mObj,ItemID);
    }
    /// <summary>
    /// Builds an item icon, its shadow, a large backdrop and a light effect on the host, then
    /// tweens the icon and shadow in. Each call creates new objects, so two calls stack two
    /// overlays.
    /// </summary>
    public void Init(GameObject vUIObj, UInt16 ItemID)
    {
        UIObj = vUIObj;
        Sprite_MergeGainItem = new GameObject().AddComponent<UISprite>();
        Sprite_MergeGainItemBG = new GameObject().AddComponent<UISprite>();
        Sprite_MergeGainItemBlackBG = new GameObject().AddComponent<UISprite>();
        

        // The collider and click delegate let the backdrop receive the click that closes the
        // overlay.
        Sprite_MergeGainItemBlackBG.AddComponent<BoxCollider>().center = new Vector3(0.0f, 0.0f, -11.0f);
        BlackBGDelegate = Sprite_MergeGainItemBlackBG.AddComponent<UIButtonDelegate>();
        BlackBGDelegate.OnClick_Event = OnGainItemBlackBGClick;

        
        //根據道具計質做圖片變化...
        var itemData = Main.TableManager.GetItemData(ItemID);

        GlobalFunction.SetSprite(Sprite_MergeGainItem, itemData.IconName);
        GlobalFunction.SetSprite(Sprite_MergeGainItemBG ,"BOD_32");

        // Species 1 and 2 get the BOD_008 backdrop sprite; every other species gets ICON_BOD.
        switch (itemData.Species)
        {
            case 1:
            case 2:
                GlobalFunction.SetSprite(Sprite_MergeGainItemBlackBG,"BOD_008");
                break;
            default:
                GlobalFunction.SetSprite(Sprite_MergeGainItemBlackBG, "ICON_BOD");
                break;
        }


        //陰影圖 背景
        Sprite_MergeGainItemBG.transform.parent = UIObj.transform;
        Sprite_MergeGainItemBG.gameObject.layer = UIObj.layer;
        Sprite_MergeGainItemBG.name = "MergeGainSpriteBG";
        // The three sprites sit at z -12 for the shadow, -13 for the icon and -11 for the
        // backdrop.
        Sprite_MergeGainItemBG.transform.localPosition = new Vector3(0, 0, -12.0f);
        // Starts at zero scale and transparent; the tweens below grow and fade it in.
        Sprite_MergeGainItemBG.transform.localScale = new Vector3(0, 0, 1.0f);
        // Dividing by 255 maps the 0-255 components to Unity's 0-1 range, giving white with alpha
        // 0.
        Sprite_MergeGainItemBG.color = new Color(255, 255, 255, 0)/255;

        //道具圖
        Sprite_MergeGainItem.transform.parent = UIObj.transform;
        Sprite_MergeGainItem.gameObject.layer = UIObj.layer;
        Sprite_MergeGainItem.name = "MergeGainSprite";
        Sprite_MergeGainItem.transform.localPosition = new Vector3(0, 0, -13.0f);
        Sprite_MergeGainItem.transform.localScale = new Vector3(0, 0, 1.0f);
        GlobalFunction.ItemIconChgColor(ItemID, Sprite_MergeGainItem, true);

        //黑色背景
        Sprite_MergeGainItemBlackBG.transform.parent = UIObj.transform;
        Sprite_MergeGainItemBlackBG.gameObject.layer = UIObj.layer;
        Sprite_MergeGainItemBlackBG.name = "MergeGainItemBlackBG";
        Sprite_MergeGainItemBlackBG.transform.localPosition = new Vector3(0, 0, -11.0f);
        // Scaled to 5000 so it spreads far beyond the icon and takes clicks around it.
        Sprite_MergeGainItemBlackBG.transform.localScale = new Vector3(5000, 5000, 1.0f);
        Sprite_MergeGainItemBlackBG.color = new Color(255, 255, 255, 255)/255;


        //道具圖 - 放大
        var scaleTween = Sprite_MergeGainItem.AddComponent<TweenScale>();
        scaleTween.method = UITweener.Method.Linear;
        scaleTween.style = UITweener.Style.Once;
        scaleTween.delay = 2.0f;
        scaleTween.from = new Vector3(0.0f, 0.0f, 1.0f);
        scaleTween.to = new Vector3(100, 100, 1.0f);
        scaleTween.eventReceiver = UIObj;
        scaleTween.Play(true);

        //道具圖 - 淡入
        var alphaTween = Sprite_MergeGainItem.AddComponent<TweenAlpha>();
        alphaTween.method = UITweener.Method.Linear;
        alphaTween.style = UITweener.Style.Once;
        alphaTween.delay = 1.5f;
        alphaTween.from = 0.0f;
        alphaTween.to = 1;
        alphaTween.Play(true);

        //陰影背景 - 放大
        scaleTween = Sprite_MergeGainItemBG.AddComponent<TweenScale>();
        scaleTween.method = UITweener.Method.Linear;
        scaleTween.style = UITweener.Style.Once;
        scaleTween.delay = 2.0f;
        scaleTween.from = new Vector3(0.0f, 0.0f, 1.0f);
        scaleTween.to = new Vector3(180, 180, 1.0f);
        scaleTween.eventReceiver = UIObj;
        scaleTween.Play(true);

        //陰影背景 - 淡入
        alphaTween = Sprite_MergeGainItemBG.AddComponent<TweenAlpha>();
        alphaTween.method = UITweener.Method.Linear;
        alphaTween.style = UITweener.Style.Once;
        alphaTween.delay = 1.5f;
        alphaTween.from = 0.0f;
        alphaTween.to = 0.5f;
        alphaTween.Play(true);

        // Light effect 101 is placed just in front of the host; its parent is renamed below so the
        // click handler can find it by that name.
        RenderLight _Light_MergeGainItem = Main.RenderManager.ShowLightObject(101,
            0,
            UIObj.gameObject.transform.position + new Vector3(0, 0, -0.1f),
            UIObj.gameObject.transform.position + new Vector3(0, 0, -0.1f), null, UIObj.gameObject);

        _Light_MergeGainItem.ParticleObj.transform.localPosition = new Vector3(0,33,0);
        //把父物件名稱更改
        _Light_MergeGainItem.ParticleObj.transform.parent.name = "Light_MergeGainItem";
    }

    /// <summary>
    /// Sends the finish of the icon's fade-in to method on tar; call it after Init and before any
    /// click, since a click sets the sprite field to null.
    /// </summary>
    public void ActAfterAll(GameObject tar, string method)
    {
        var alphaTween = Sprite_MergeGainItem.GetComponent<TweenAlpha>();
        alphaTween.eventReceiver = tar;
        alphaTween.callWhenFinished = method;
    }

    /// <summary>
    /// Destroys the three sprites and the renamed light object, clears the references, and calls
    /// OnClose last, after the fields are null.
    /// </summary>
    public void OnGainItemBlackBGClick(object sender, object e)
    {
        UnityEngine.Object.Destroy(Sprite_MergeGainItem.gameObject);
        UnityEngine.Object.Destroy(Sprite_MergeGainItemBG.gameObject);
        UnityEngine.Object.Destroy(Sprite_MergeGainItemBlackBG.gameObject);
        UnityEngine.Object.Destroy(UIObj.FindChild("Light_MergeGainItem").gameObject);

        Light_MergeGainItem = null;
        Sprite_MergeGainItemBG = null;
        Sprite_MergeGainItem = null;
        Sprite_MergeGainItemBlackBG = null;

        if (OnClose != null)
            OnClose();
    }
}
#endregion

/// <summary>
/// Value holder for three byte fields that its constructor sets together.
/// </summary>
public struct MissionBattleObj
{
	public byte lastWinId;
	public byte GoldTreasureNums;
	public byte TotalTreasureNums;


	public MissionBattleObj(byte alastWinId , byte aGoldTreasureNums , byte aTotalTreasureNums)
	{
		lastWinId			= alastWinId ;
		GoldTreasureNums	= aGoldTreasureNums;
		TotalTreasureNums	= aTotalTreasureNums;
	}
}


/// <summary>
/// Counts down to a server-time deadline and reports each change of whole seconds; SetTimer reuses
/// an existing component on the object and restarts it.
/// </summary>
public class _CountdownTimer : MonoBehaviour
{
    public delegate void delegateTimer(int vTime);

    System.DateTime EndTime;        //end time
    int LeftSecond;
    delegateTimer EventTick;
    System.Action EventOver;

    #region Set
    public static void SetTimer(GameObject vTarget, System.DateTime vEndTime, delegateTimer _EventTick = null, System.Action _EventOver = null)
    {
        _CountdownTimer mT = vTarget.GetComponent<_CountdownTimer>();
        if (mT == null)
            mT = vTarget.AddComponent<_CountdownTimer>();

        mT.Init(vEndTime, _EventTick, _EventOver);
    }

    /// <summary>
    /// 設定倒數時間
    /// </summary>
    public void Init(System.DateTime vEndTime, delegateTimer _EventTick = null, System.Action _EventOver = null)
    {
        EndTime = vEndTime;
        // int.MinValue cannot match any realistic remaining time, so the first Update fires
        // EventTick; enabled = true resumes Update after an earlier countdown stopped it.
        LeftSecond = int.MinValue;
        EventTick = _EventTick;
        EventOver = _EventOver;
        enabled = true;
    }

    #endregion

    /// <summary>
    /// update
    /// </summary>
    void Update()
    {
        // Seconds from server time to EndTime; the check below treats 0 or less as reached.
        int NowTime = GlobalFunction.DateTimeToTimeGapSecond(GlobalFunction.ServerDateTime, EndTime);

        // On expiry EventOver fires and Update is switched off, but this frame still reaches the
        // tick check, so EventTick with 0 or less follows EventOver. A deadline already past fires
        // both on the first frame.
        if (NowTime <= 0)
        {
            if (EventOver != null)
                EventOver();
            enabled = false;
        }

        // Fires only when the whole-second value changes, so at 60 frames per second EventTick
        // runs about once a second.
        if (LeftSecond != NowTime)
        {
            if (EventTick != null)
                EventTick(NowTime);
            LeftSecond = NowTime;
        }
    }
}




/// <summary>
/// Turns press, hold and release into callbacks; Update runs only while held and calls the keep
/// action each frame.
/// </summary>
public class _Clicker : MonoBehaviour // 監聽按下、按壓、放開
{
    private GameObject mTar;
    private System.Action mKeep;
    private System.Action mPress;
    private System.Action mRelease;

    private void Awake()
    {
        // Update stays off until Press(true).
        mTar = gameObject;
        enabled = false;
    }

    public void Set(System.Action ePress, System.Action eRelease, System.Action eKeep)
    {
        mKeep = eKeep;
        mPress = ePress;
        mRelease = eRelease;
    }

    public void Press(bool IsPress)
    {
        if (IsPress)
        {
            if (mPress != null)
                mPress();
        }
        else
        {
            if (mRelease != null)
                mRelease();
        }
        // Update is enabled only while pressed.
        enabled = IsPress;
    }

    private void Update()
    {
        // The keep action runs each frame while the pointer stays on this object; leaving it, or
        // having no keep action, stops Update without calling the release action.
        if (UICamera.hoveredObject == mTar)
        {
            if (mKeep != null)
                mKeep();
            else
                enabled = false;
        }
        else
            enabled = false;
    }

}
