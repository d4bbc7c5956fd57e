/*
 * Runs the new-player tutorial as a lazily created singleton. BeginerCheck decides whether a
 * numbered step is still due. It reads persisted pass flags (Beginer.Pass), infinity flags
 * (FlagS), per-session booleans and live scene or UI state. BeginerDo starts a step: it records it
 * as the current step, sets a lock that expires after 120 seconds, shows the beginner window in
 * the step's style and places highlight lights. BeginerFinish closes that window, applies the
 * step's side effects and persists its pass flag. Scene and UI hooks start the first due step in a
 * fixed priority order, while BeginerTouchCheck and BeginerUICheck filter input by the current
 * step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BeginerManage : IGameReStart
{
    /// <summary>
    /// Age in seconds after which a CLock converts to false, whatever value it was built from. It
    /// is measured with Time.realtimeSinceStartup, so Time.timeScale does not stretch or shrink it.
    /// </summary>
    public const float LOCK_MAX_TIME = 120f;

#region MainSingletonMethod
    /// <summary>
    /// Backing store for the singleton. GameReStart resets session state on this same object and
    /// never replaces it, so any field GameReStart does not touch (for example AlreadyShowPAID or
    /// the step 76 to 99 booleans) keeps its value across a restart.
    /// </summary>
    private static BeginerManage _Instance = null;
    public static BeginerManage Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new BeginerManage();
                // Registers the pass flags of STEP_1, STEP_17 and STEP_66, which are 1, 9 and 49
                // according to GetStepFlagID, as important. When BeginerFinish records a step
                // whose flag is in this list, it also sends SendMsg_009_003. The list is filled
                // only here, once, when the singleton is first created.
                _Instance.ImportantB_FlagList.Add(_Instance.GetStepFlagID((ushort)BeginerStepIDType.STEP_1));
                _Instance.ImportantB_FlagList.Add(_Instance.GetStepFlagID((ushort)BeginerStepIDType.STEP_17));
                _Instance.ImportantB_FlagList.Add(_Instance.GetStepFlagID((ushort)BeginerStepIDType.STEP_66));
            }
            return _Instance;
        }
    }
    /// <summary>
    /// Returns session-only tutorial state to its starting values: no lock, no current step, no
    /// lights, cleared step booleans and talk markers, no temporary general, and no fight education
    /// bits. Persisted pass flags and infinity flags in save data are not touched, so completed
    /// tutorial progress survives the restart.
    /// </summary>
    public void GameReStart()
    {
        // Assigning a bool goes through CLock's implicit conversion and creates a fresh unlocked
        // CLock.
        isLock = false;
        _NowDoStep = 0;
        // Discards any lock saved by AndroiExitGame, so closing the exit dialog after a restart
        // cannot bring back a lock from before it.
        this.prevIsLock.Clear();
        // Assigning null through the properties rather than the fields makes their setters destroy
        // any highlight objects still on screen.
        this.Light = null;
        this.Light2 = null;
        this._IsBeginStep5Finish = false;
        this._IsBeginStep74Finish = false;
        this._IsBeginStep75Finish = false;
        this._IsBeginStep39Finish = false;
        this._IsBeginStep40Finish = false;
        this._IsBeginStep42CanSetFlag = false;
        this._IsBeginStep22Showed = false;
        this._IsBeginStep22Cleaned = false;
        this.IsBeginStepLockTroop = false;
        this.IsShowTalk84 = false;
        this.IsShowTalk86 = false;
        this.IsShowTalk88 = false;
        this.IsShowTalk92 = false;
        // A general added to the bag for STEP_119 or STEP_132 is removed again here, so it does
        // not outlive the session. A value of 0 means no temporary general is held.
        if (_TempGeneralIdx != 0)
        {
            Main.SaveData.GeneralBag.DecGeneral(1, new ushort[] { this._TempGeneralIdx });
        }
        _TempGeneralIdx = 0;
        // ClearFightEducation also sets _NowDoStep to STEP_0 and clears all eight education bits.
        // The 0 written a few lines above is therefore overwritten.
        this.ClearFightEducation();
    }
#endregion

    /// <summary>
    /// Highlight objects owned by this manager. At most one primary light and one secondary light
    /// exist at a time, because each setter destroys the object it holds before storing the new
    /// one.
    /// </summary>
    private RenderLight _Light = null;
    private RenderLight _Light2 = null;
    private UISprite _Ghost = null;
    /// <summary>
    /// Assigning null is how the current highlight is removed, because the setter calls Destroy on
    /// the old light. Assigning the instance already stored would destroy it first and then keep
    /// it, so assign only new lights or null.
    /// </summary>
    public RenderLight Light
    {
        get
        {
            return this._Light;
        }
        set
        {
            if (this._Light != null)
            {
                this._Light.Destroy();
                this._Light = null;
            }
            this._Light = value;
        }
    }
    /// <summary>
    /// Write-only. It holds the second light of STEP_37 and is cleared together with Light at the
    /// start of every BeginerDo and in CleanBeginnerLight. BeginerFinish clears only Light, not
    /// this one.
    /// </summary>
    public RenderLight Light2
    {
        set
        {
            if (this._Light2 != null)
            {
                this._Light2.Destroy();
                this._Light2 = null;
            }
            this._Light2 = value;
        }
    }
    /// <summary>
    /// The half-transparent building preview created by STEP_25. Setting a new value, or null,
    /// destroys the whole GameObject of the previous sprite, not just the UISprite component.
    /// </summary>
    public UISprite Ghost
    {
        get
        {
            return this._Ghost;
        }
        set
        {
            if (this._Ghost != null)
            {
                GameObject.Destroy(this._Ghost.gameObject);
                this._Ghost = null;
            }
            this._Ghost = value;
        }
    }

    /// <summary>
    /// True while STEP_59 runs. BeginerDo(STEP_59) sets it. BeginerFinish(STEP_59), MainSceneCheck
    /// and GameReStart clear it.
    /// </summary>
    public bool IsBeginStepLockTroop = false;
    /// <summary>
    /// Markers for talks already shown. STEP_111 sets 84. STEP_114 sets 86, which STEP_115's check
    /// requires and which STEP_115 clears. STEP_116 sets 88 and STEP_126 sets 92. GameReStart
    /// clears all four.
    /// </summary>
    public bool IsShowTalk84 = false;
    public bool IsShowTalk86 = false;
    public bool IsShowTalk88 = false;
    public bool IsShowTalk92 = false;
    /// <summary>
    /// Limits the paid gift window to one showing per singleton. GameReStart does not reset this
    /// flag.
    /// </summary>
    private bool AlreadyShowPAID = false;
    /// <summary>
    /// Block positions where STEP_23 and STEP_24 accept a press. BeginerDo takes them from
    /// paramS[0] for those steps and BeginerTouchCheck reads them. A null argument keeps the
    /// previous list, while an argument of another type becomes null through the as cast.
    /// </summary>
    private List<RBlockPos> AvailableBuildingSpot;
    /// <summary>
    /// Time and screen position of the last press during STEP_22 to STEP_24. On release,
    /// GlobalFunction.CheckClickMode compares them with the current values to tell a tap from a
    /// drag.
    /// </summary>
    private float touchTime;
    private Vector2 touchPos;
    /// <summary>
    /// Session-only flag. Other code sets it through IsBeginStep5Finish, STEP_5's check treats true
    /// as done, and GameReStart clears it.
    /// </summary>
    private bool _IsBeginStep5Finish = false;
    /// <summary>
    /// Pass flag IDs whose recording in BeginerFinish also sends SendMsg_009_003. Filled once, in
    /// Instance.
    /// </summary>
    private System.Collections.Generic.List<ushort> ImportantB_FlagList = new System.Collections.Generic.List<ushort>();
    public bool IsBeginStep5Finish
    {
        get
        {
            return this._IsBeginStep5Finish;
        }
        set
        {
            this._IsBeginStep5Finish = value;
        }
    }
    /// <summary>
    /// Set to true when BeginerDo shows STEP_39 (and STEP_40 for its own field) and readable from
    /// outside. The checks for those steps use persisted pass flags 27 and 28 instead of these
    /// fields.
    /// </summary>
    private bool _IsBeginStep39Finish = false;
    public bool IsBeginStep39Finish
    {
        get
        {
            return this._IsBeginStep39Finish;
        }
    }
    private bool _IsBeginStep40Finish = false;
    public bool IsBeginStep40Finish
    {
        get
        {
            return this._IsBeginStep40Finish;
        }
    }
    /// <summary>
    /// Set to true on BeginerFinish's early path for STEP_42 with a single false argument. Cleared
    /// when BeginerSet records STEP_42 and on restart.
    /// </summary>
    private bool _IsBeginStep42CanSetFlag = false;
    
    /// <summary>
    /// Per-scene markers for STEP_22. BeginerDo sets Showed once the step's light is placed.
    /// MainSceneCheck and GameReStart clear both markers.
    /// </summary>
    private bool _IsBeginStep22Showed = false;
    private bool _IsBeginStep22Cleaned = false;
    /// <summary>
    /// Completion booleans for steps that have no persisted pass flag, since GetStepFlagID returns
    /// 0 for all of them. BeginerFinish sets each to true and BeginerCheck treats true as done.
    /// MissionFieldCheck clears the 74 to 78 and 80 to 82 groups so those hints run again on the
    /// next mission visit.
    /// </summary>
    private bool _IsBeginStep74Finish = false;
    private bool _IsBeginStep75Finish = false;
    private bool _IsBeginStep76Finish = false;
    private bool _IsBeginStep77Finish = false;
    private bool _IsBeginStep78Finish = false;
    private bool _IsBeginStep80Finish = false;
    private bool _IsBeginStep81Finish = false;
    private bool _IsBeginStep82Finish = false;
    private bool _IsBeginStep84Finish = false;
    private bool _IsBeginStep85Finish = false;
    private bool _IsBeginStep86Finish = false;
    private bool _IsBeginStep87Finish = false;
    private bool _IsBeginStep89Finish = false;
    private bool _IsBeginStep90Finish = false;
    private bool _IsBeginStep91Finish = false;
    private bool _IsBeginStep92Finish = false;
    private bool _IsBeginStep94Finish = false;
    private bool _IsBeginStep95Finish = false;
    private bool _IsBeginStep99Finish = false;

    /// <summary>
    /// The public setters let other code mark a hint done, or reopen it as MissionFieldCheck does,
    /// without going through BeginerFinish.
    /// </summary>
    public bool IsBeginStep74Finish
    {
        get
        {
            return this._IsBeginStep74Finish;
        }
        set
        {
            this._IsBeginStep74Finish = value;
        }
    }
    public bool IsBeginStep75Finish
    {
        get
        {
            return this._IsBeginStep75Finish;
        }
        set
        {
            this._IsBeginStep75Finish = value;
        }
    }
    public bool IsBeginStep76Finish
    {
        get
        {
            return this._IsBeginStep76Finish;
        }
        set
        {
            this._IsBeginStep76Finish = value;
        }
    }
    public bool IsBeginStep77Finish
    {
        get
        {
            return this._IsBeginStep77Finish;
        }
        set
        {
            this._IsBeginStep77Finish = value;
        }
    }
    public bool IsBeginStep78Finish
    {
        get
        {
            return this._IsBeginStep78Finish;
        }
        set
        {
            this._IsBeginStep78Finish = value;
        }
    }
    public bool IsBeginStep80Finish
    {
        get
        {
            return this._IsBeginStep80Finish;
        }
        set
        {
            this._IsBeginStep80Finish = value;
        }
    }
    public bool IsBeginStep81Finish
    {
        get
        {
            return this._IsBeginStep81Finish;
        }
        set
        {
            this._IsBeginStep81Finish = value;
        }
    }
    public bool IsBeginStep82Finish
    {
        get
        {
            return this._IsBeginStep82Finish;
        }
        set
        {
            this._IsBeginStep82Finish = value;
        }
    }
    public bool IsBeginStep84Finish
    {
        get
        {
            return this._IsBeginStep84Finish;
        }
        set
        {
            this._IsBeginStep84Finish = value;
        }
    }
    public bool IsBeginStep85Finish
    {
        get
        {
            return this._IsBeginStep85Finish;
        }
        set
        {
            this._IsBeginStep85Finish = value;
        }
    }
    public bool IsBeginStep86Finish
    {
        get
        {
            return this._IsBeginStep86Finish;
        }
        set
        {
            this._IsBeginStep86Finish = value;
        }
    }
    public bool IsBeginStep87Finish
    {
        get
        {
            return this._IsBeginStep87Finish;
        }
        set
        {
            this._IsBeginStep87Finish = value;
        }
    }
    public bool IsBeginStep89Finish
    {
        get
        {
            return this._IsBeginStep89Finish;
        }
        set
        {
            this._IsBeginStep89Finish = value;
        }
    }
    public bool IsBeginStep90Finish
    {
        get
        {
            return this._IsBeginStep90Finish;
        }
        set
        {
            this._IsBeginStep90Finish = value;
        }
    }
    public bool IsBeginStep91Finish
    {
        get
        {
            return this._IsBeginStep91Finish;
        }
        set
        {
            this._IsBeginStep91Finish = value;
        }
    }
    public bool IsBeginStep92Finish
    {
        get
        {
            return this._IsBeginStep92Finish;
        }
        set
        {
            this._IsBeginStep92Finish = value;
        }
    }
    public bool IsBeginStep94Finish
    {
        get
        {
            return this._IsBeginStep94Finish;
        }
        set
        {
            this._IsBeginStep94Finish = value;
        }
    }
    public bool IsBeginStep95Finish
    {
        get
        {
            return this._IsBeginStep95Finish;
        }
        set
        {
            this._IsBeginStep95Finish = value;
        }
    }
    public bool IsBeginStep99Finish
    {
        get
        {
            return this._IsBeginStep99Finish;
        }
        set
        {
            this._IsBeginStep99Finish = value;
        }
    }
    /// <summary>
    /// Bag index of the general temporarily added by STEP_119 or STEP_132; 0 means none is held.
    /// Each new temporary general first removes the previous one, so at most one is held.
    /// </summary>
    private ushort _TempGeneralIdx = 0;
    public ushort TempGeneralIdx
    {
        get
        {
            return this._TempGeneralIdx;
        }
    }
    /// <summary>
    /// Counts a won battle only while the count is below N1 of parameter row 109. With N1 = 3 the
    /// count goes 0, 1, 2, 3 and then stays at 3. MainSceneCheck shows the feedback dialog once the
    /// count reaches N1.
    /// </summary>
    public void AddBattleWinCount()
    {
        if (Main.TableManager.GetParm(109).N1 > Main.SaveData.BattleWinCount)
        {
            Main.SaveData.BattleWinCount += 1;
        }
    }
    /// <summary>
    /// Read straight from save data, so the value survives restarts and matches the cap applied in
    /// AddBattleWinCount.
    /// </summary>
    public int BattleWinCount
    {
        get
        {
            return Main.SaveData.BattleWinCount;
        }
    }

    #region Beginner_IsLock
    /// <summary>
    /// A lock value that converts to false once more than LOCK_MAX_TIME seconds have passed since
    /// the CLock was created. A step that never finishes therefore stops reporting a lock after
    /// about two minutes.
    /// </summary>
    public class CLock {
        /// <summary>
        /// Time.realtimeSinceStartup at construction. Every bool assignment builds a new CLock, so
        /// each assignment restarts the 120-second window.
        /// </summary>
        public float setTime { get; private set; }
        private bool isLock = false;
        public CLock(bool b) {
            this.isLock = b;
            this.setTime = UnityEngine.Time.realtimeSinceStartup;
        }
        /// <summary>
        /// Computes the effective lock. A CLock created at 30.0 s and read at 150.5 s has an age of
        /// 120.5 &gt; 120, so it reads false. Read at 149.0 s, it returns the stored value.
        /// Replacing v only changes the local parameter, so the stored object keeps its old time
        /// and every later read repeats this test.
        /// </summary>
        public static implicit operator bool(CLock v) {
            if (UnityEngine.Time.realtimeSinceStartup - v.setTime > BeginerManage.LOCK_MAX_TIME) {
                v = new CLock(false);
            }
            return v.isLock;
        }
        /// <summary>
        /// Lets fields and callers assign plain bools. The new object takes the current real time
        /// as its setTime.
        /// </summary>
        public static implicit operator CLock(bool b) {
            return new CLock(b);
        }
    }
    #endregion
    public delegate void delegateOnMainChange();

    /// <summary>
    /// Current tutorial lock. BeginerDo and DoFightEducation write it from their isLock argument,
    /// and readers convert it to bool through IsLock.
    /// </summary>
    private CLock isLock = false;
    /// <summary>
    /// Holds the lock saved while the exit dialog is open. AndroiExitGame keeps at most one entry
    /// here.
    /// </summary>
    private Stack<bool> prevIsLock = new Stack<bool>();
    /// <summary>
    /// Returns the CLock itself. Its bool conversion applies the 120-second expiry each time it is
    /// read.
    /// </summary>
    public CLock IsLock
    {
        get {
            return this.isLock;
        }
        // Any assignment, true or false, clears the lock and sets NowDoStep to 0. The assigned
        // value is never stored. BeginerCheck for STEP_82 and several finish paths use this to end
        // the current step.
        set
        {
            this.isLock = false;
            this._NowDoStep = 0;
        }
    }
    /// <summary>
    /// The step most recently started by BeginerDo or DoFightEducation. BeginerTouchCheck and
    /// BeginerUICheck switch on it to decide what input to let through.
    /// </summary>
    public ushort NowDoStep
    {
        get
        {
            return this._NowDoStep;
        }
    }
    private ushort _NowDoStep = 0;
    /// <summary>
    /// Returns whether Step is still due. Each case returns false when the step is already done or
    /// a prerequisite, scene or UI state does not fit; "done" means a Beginer.Pass flag, a FlagS
    /// infinity flag or a session boolean is set. Falling out of the switch returns true. A step
    /// without a case is never due, so a new step needs a case here before it can be started by the
    /// hooks or recorded by BeginerSet.
    /// </summary>
    public bool BeginerCheck(ushort Step, params object[] paramS)
    {
        switch (Step)
        {
            // Pass takes flag IDs from GetStepFlagID, not step numbers. STEP_1 maps to flag 1, so
            // STEP_1 stays due until its own flag is set.
            case (ushort)BeginerStepIDType.STEP_1:
                if (Main.SaveData.Beginer.Pass((ushort)1))
                {
                    return false;
                }
                break;
            // Due only after flag 1 is set and while Pass is false for the numeric value of
            // STEP_48. MainSceneCheck starts STEP_51 on its device-transfer path.
            case (ushort)BeginerStepIDType.STEP_51:
                if (!Main.SaveData.Beginer.Pass((ushort)1))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)BeginerStepIDType.STEP_48))
                {
                    return false;
                }
                break;
            // Flag 262 is set both when BeginerDo starts STEP_2 and when BeginerFinish ends
            // STEP_107. Starting STEP_2 therefore already retires STEP_107.
            case (ushort)BeginerStepIDType.STEP_107:
                if (Main.SaveData.FlagS.GetFlag_Infinity(262))
                {
                    return false;
                }
                break;
            // Flag 239 is set by BeginerFinish(STEP_108). UIBeginerClickCheck finishes STEP_108
            // right after starting it, so the replay is offered once.
            case (ushort)BeginerStepIDType.STEP_108:
                if (Main.SaveData.FlagS.GetFlag_Infinity(239))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_2:
                if (Main.SaveData.Beginer.Pass((ushort)2))
                {
                    return false;
                }
                break;
            // STEP_73 and STEP_101 share flag 147, which BeginerFinish(STEP_101) sets. STEP_101's
            // check gates the first mission-field block in MissionFieldCheck and
            // UIBeginerClickCheck.
            case (ushort)BeginerStepIDType.STEP_73:
                if (Main.SaveData.FlagS.GetFlag_Infinity(147))
                {
                    return false;
                }
                break;
            // Steps 74 to 78 use session booleans set in BeginerFinish. MissionFieldCheck clears
            // them while STEP_101 is still due, so they repeat on each visit until flag 147 is
            // set.
            case (ushort)BeginerStepIDType.STEP_74:
                if (this._IsBeginStep74Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_75:
                if (this._IsBeginStep75Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_76:
                if (this._IsBeginStep76Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_77:
                if (this._IsBeginStep77Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_78:
                if (this._IsBeginStep78Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_101:
                if (Main.SaveData.FlagS.GetFlag_Infinity(147))
                {
                    return false;
                }
                break;
            // STEP_79 and STEP_102 share flag 148, set by finishing STEP_102. STEP_83, STEP_103
            // and (partly) STEP_52 depend on flag 149, set by finishing STEP_103.
            case (ushort)BeginerStepIDType.STEP_79:
                if (Main.SaveData.FlagS.GetFlag_Infinity(148))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_80:
                if (this._IsBeginStep80Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_81:
                if (this._IsBeginStep81Finish)
                {
                    return false;
                }
                break;
            // Unlike the other cases, a due STEP_82 also assigns IsLock here. That clears the lock
            // and resets NowDoStep to 0 as a side effect of merely checking.
            case (ushort)BeginerStepIDType.STEP_82:
                if (this._IsBeginStep82Finish)
                {
                    return false;
                }
                // UIBeginerClickCheck follows this check with BeginerDo(STEP_82, true), which sets
                // the lock and the current step again.
                this.IsLock = false;
                break;
            case (ushort)BeginerStepIDType.STEP_102:
                if (Main.SaveData.FlagS.GetFlag_Infinity(148))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_83:
                if (Main.SaveData.FlagS.GetFlag_Infinity(149))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_84:
                if (this._IsBeginStep84Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_85:
                if (this._IsBeginStep85Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_86:
                if (this._IsBeginStep86Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_87:
                if (this._IsBeginStep87Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_103:
                if (Main.SaveData.FlagS.GetFlag_Infinity(149))
                {
                    return false;
                }
                break;
            // Retired only when flag 149 is set and Pass is true for the numeric value of STEP_39.
            // Either condition alone leaves the step due.
            case (ushort)BeginerStepIDType.STEP_52:
                if (Main.SaveData.FlagS.GetFlag_Infinity(149) && Main.SaveData.Beginer.Pass((ushort)BeginerStepIDType.STEP_39))
                {
                    return false;
                }
                break;
            // Flag 150, set by BeginerFinish(STEP_104), retires STEP_88, STEP_33 and STEP_104
            // together.
            case (ushort)BeginerStepIDType.STEP_88:
                if (Main.SaveData.FlagS.GetFlag_Infinity(150))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_89:
                if (this._IsBeginStep89Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_90:
                if (this._IsBeginStep90Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_91:
                if (this._IsBeginStep91Finish)
                {
                    return false;
                }
                break;
            // Flag 26 is STEP_38's own pass flag, so STEP_38 stays due until BeginerFinish records
            // it.
            case (ushort)BeginerStepIDType.STEP_38:
                if (Main.SaveData.Beginer.Pass((ushort)26))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_110:
                if (Main.SaveData.FlagS.GetFlag_Infinity(238))
                {
                    return false;
                }
                break;
            // Besides flag 150 being unset, STEP_33 needs flag 8, which is STEP_16's pass flag.
            case (ushort)BeginerStepIDType.STEP_33:
                if (Main.SaveData.FlagS.GetFlag_Infinity(150))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_104:
                if (Main.SaveData.FlagS.GetFlag_Infinity(150))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_92:
                if (this._IsBeginStep92Finish)
                {
                    return false;
                }
                break;
            // The infinity flags read from here down are set in BeginerFinish: 151 by STEP_105,
            // 237 by STEP_95, 235 by STEP_96, 146 by STEP_38 or STEP_97, 152 by STEP_98 and 153 by
            // STEP_99.
            case (ushort)BeginerStepIDType.STEP_93:
                if (Main.SaveData.FlagS.GetFlag_Infinity(151))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_105:
                if (Main.SaveData.FlagS.GetFlag_Infinity(151))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_94:
                if (this._IsBeginStep94Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_95:
                if (Main.SaveData.FlagS.GetFlag_Infinity(237))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_96:
                if (Main.SaveData.FlagS.GetFlag_Infinity(235))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_97:
                if (Main.SaveData.FlagS.GetFlag_Infinity(146))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_98:
                if (Main.SaveData.FlagS.GetFlag_Infinity(152))
                {
                    return false;
                }
                break;
            // Also serves as the tutorial-active test used throughout this class. STEP_99 is due
            // while flag 153 is unset, and BeginerFinish(STEP_99), the skip path, sets that flag.
            case (ushort)BeginerStepIDType.STEP_99:
                if (Main.SaveData.FlagS.GetFlag_Infinity(153))
                {
                    return false;
                }
                break;
            // Flags 2, 3, 4 and 5 are the pass flags of STEP_2, STEP_3, STEP_6 and STEP_9. So
            // STEP_4 to STEP_6 stay due until STEP_6 is recorded, and STEP_8 and STEP_9 until
            // STEP_9 is recorded.
            case (ushort)BeginerStepIDType.STEP_3:
                if (!Main.SaveData.Beginer.Pass((ushort)2))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)3))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_4:
                if (Main.SaveData.Beginer.Pass((ushort)4))
                {
                    return false;
                }
                break;
            // Besides flag 4, STEP_5 stops once IsBeginStep5Finish has been set in this session.
            case (ushort)BeginerStepIDType.STEP_5:
                if (Main.SaveData.Beginer.Pass((ushort)4))
                {
                    return false;
                }
                if (this._IsBeginStep5Finish)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_6:
                if (Main.SaveData.Beginer.Pass((ushort)4))
                {
                    return false;
                }
                break;
            // Due after STEP_3's flag while DrogenLv is below 2: level 1 qualifies, level 2 does
            // not.
            case (ushort)BeginerStepIDType.STEP_7:
                if (!Main.SaveData.Beginer.Pass((ushort)3))
                {
                    return false;
                }
                if (Main.SaveData.DrogenLv >= 2)
                {
                    return false;
                }
                break;
            // paramS[0] must be a boxed byte holding the required level. Unboxing a boxed int
            // throws InvalidCastException, and calling with no extra arguments indexes an empty
            // array.
            case (ushort)BeginerStepIDType.STEP_8:
                if (Main.SaveData.Beginer.Pass((ushort)5))
                {
                    return false;
                }
                // With paramS[0] = (byte)2 and DrogenLv 1, the step is not due. At DrogenLv 2 or
                // more it is due until flag 5 is set.
                if (Main.SaveData.DrogenLv < ((byte)paramS[0]))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_9:
                if (Main.SaveData.Beginer.Pass((ushort)5))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_10:
                if (Main.SaveData.Beginer.Pass((ushort)6))
                {
                    return false;
                }
                break;
            // STEP_11 and STEP_67 are due after STEP_22's flag 11 until tech 26 is opened. STEP_12
            // only needs tech 26 to be unopened.
            case (ushort)BeginerStepIDType.STEP_11:
                if (!Main.SaveData.Beginer.Pass((ushort)11))
                {
                    return false;
                }
                if (Main.SaveData.Tech_Tree.Opened((ushort)26))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_12:
                if (Main.SaveData.Tech_Tree.Opened((ushort)26))
                {
                    return false;
                }
                break;
            // Not due once flag 7 (STEP_13's own) is set.
            case (ushort)BeginerStepIDType.STEP_13:
                if (Main.SaveData.Beginer.Pass((ushort)7))
                {
                    return false;
                }
                // A level-up detail window whose OK delegate has a tag other than 26 blocks
                // STEP_13. If the window or its delegate is missing, the tag test is skipped and
                // the step stays due.
                if (Main.UIManager.UILvupDetail != null && Main.UIManager.UILvupDetail.Btn_OK_Delegate != null && Main.UIManager.UILvupDetail.Btn_OK_Delegate.Tag != 26)
                {
                    return false;
                }
                break;
            // Needs the main scene, tech 26 opened and STEP_16's flag 8 still unset. UiOpenCheck
            // finishes STEP_14 when the troop window opens.
            case (ushort)BeginerStepIDType.STEP_14:
                if (Main.GameStatus != EGameStatus.Main)
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (!Main.SaveData.Tech_Tree.Opened((ushort)26))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_15:
                if (Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_16:
                if (Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                break;
            // STEP_17's own flag is 9. It is due between flags 8 and 9, and only while a troop is
            // being created.
            case (ushort)BeginerStepIDType.STEP_17:
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)9))
                {
                    return false;
                }
                if (!Main.SaveData.TroopS.IsTroopCreating)
                {
                    return false;
                }
                break;
            // Flag 10 is STEP_18's own pass flag. The step also waits for infinity flag 237, which
            // STEP_95 sets.
            case (ushort)BeginerStepIDType.STEP_18:
                if (Main.SaveData.Beginer.Pass((ushort)10))
                {
                    return false;
                }
                if (!Main.SaveData.FlagS.GetFlag_Infinity(237))
                {
                    return false;
                }
                break;
            // Due after flag 8 while STEP_19's own flag 21 is unset, building 103 has no level-up
            // record (CheckBuildUpgrading) and DrogenLv is below 3.
            case (ushort)BeginerStepIDType.STEP_19:
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)21))
                {
                    return false;
                }
                if (this.CheckBuildUpgrading(103))
                {
                    return false;
                }
                if (Main.SaveData.DrogenLv >= 3)
                {
                    return false;
                }
                break;
            // Flag 11 is STEP_22's pass flag, so STEP_21 and STEP_22 end when the first build step
            // is recorded. STEP_21 also needs DrogenLv 2 or more.
            case (ushort)BeginerStepIDType.STEP_21:
                if (Main.SaveData.Beginer.Pass((ushort)11))
                {
                    return false;
                }
                if (Main.SaveData.DrogenLv < 2)
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_22:
                if (Main.SaveData.Beginer.Pass((ushort)11))
                {
                    return false;
                }
                break;
            // The build chain moves one flag at a time: STEP_23 needs 11 and not 12, STEP_24 needs
            // 12 and not 13, STEP_25 needs 13 and not 14. BeginerSet sets flag 12 when it records
            // STEP_23, which makes STEP_24 due.
            case (ushort)BeginerStepIDType.STEP_23:
                if (!Main.SaveData.Beginer.Pass((ushort)11))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)12))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_24:
                if (!Main.SaveData.Beginer.Pass((ushort)12))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)13))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_25:
                if (!Main.SaveData.Beginer.Pass((ushort)13))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)14))
                {
                    return false;
                }
                break;
            // Flag 15 is STEP_26's own pass flag.
            case (ushort)BeginerStepIDType.STEP_26:
                if (Main.SaveData.Beginer.Pass((ushort)15))
                {
                    return false;
                }
                break;
            // The last build step. It needs the build scene, flags 15 and 29 (STEP_41's) set, and
            // its own flag 16 still unset. CheckStepTurn and BuildSceneCheck use the same order.
            case (ushort)BeginerStepIDType.STEP_27:
                if (Main.GameStatus != EGameStatus.Build)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)15))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)29))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)16))
                {
                    return false;
                }
                break;
            // Due in the main scene once every build flag from 11 to 16 is set and STEP_29's flag
            // 17 is not.
            case (ushort)BeginerStepIDType.STEP_28:
                if (Main.GameStatus != EGameStatus.Main)
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)17))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)11))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)12))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)13))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)14))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)15))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)16))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_29:
                if (Main.GameStatus != EGameStatus.Main)
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)17))
                {
                    return false;
                }
                break;
            // Due once STEP_18's flag 10 is set and tech 6 is opened, until STEP_30's own flag 18
            // is set.
            case (ushort)BeginerStepIDType.STEP_30:
                if (Main.SaveData.Beginer.Pass((ushort)18))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)10))
                {
                    return false;
                }
                if (!Main.SaveData.Tech_Tree.Opened((ushort)6))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_31:
                if (Main.SaveData.Beginer.Pass((ushort)19))
                {
                    return false;
                }
                break;
            // STEP_32 has no condition, so it is due whenever it is asked about.
            case (ushort)BeginerStepIDType.STEP_32:
                break;
            case (ushort)BeginerStepIDType.STEP_35:
                if (!Main.SaveData.Beginer.Pass((ushort)17))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)23))
                {
                    return false;
                }
                break;
            // STEP_36 (flag 24) and STEP_41 (flag 29) sit between STEP_26 and STEP_27 in the build
            // chain. STEP_36 needs flags 14 and 15, STEP_41 needs 24, and STEP_27 needs 29.
            case (ushort)BeginerStepIDType.STEP_36:
                if (Main.GameStatus != EGameStatus.Build)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)14))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)15))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)24))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_37:
                if (!Main.SaveData.Beginer.Pass((ushort)7))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)25))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_39:
                if (Main.SaveData.Beginer.Pass((ushort)27))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_40:
                if (Main.SaveData.Beginer.Pass((ushort)28))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_41:
                if (Main.GameStatus != EGameStatus.Build)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)24))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)29))
                {
                    return false;
                }
                break;
            // Needs the technology window object to exist, DrogenLv of 5 or more, and STEP_43's
            // own flag 30 unset.
            case (ushort)BeginerStepIDType.STEP_43:
                if (Main.UIManager.UITechnology == null)
                {
                    return false;
                }
                if (Main.SaveData.DrogenLv < 5)
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)30))
                {
                    return false;
                }
                break;
            // STEP_44 (flag 31) is due only when all of these hold: the troop upgrade was not
            // pressed, DrogenLv is at least 3, CheckUpLv(1) is false, and Stone covers the
            // upgradeMatel of NPC level row (1, 2). Flags 46 and 8 must also be set. With an
            // upgrade cost of 500, Stone 499 is not enough.
            case (ushort)BeginerStepIDType.STEP_44:
                if (UI_Troop.IsPressUpgrade)
                {
                    return false;
                }
                if (Main.SaveData.DrogenLv < 3)
                {
                    return false;
                }
                if (Main.SaveData.TroopS.CheckUpLv((ushort)1))
                {
                    return false;
                }
                if (Main.SaveData.Stone < Main.TableManager.GetNpcLevelTableData(1, 2).upgradeMatel)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)46))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)31))
                {
                    return false;
                }
                break;
            // STEP_45 follows STEP_44: it needs flag 31 and not its own flag 33.
            case (ushort)BeginerStepIDType.STEP_45:
                if (Main.SaveData.DrogenLv < 3)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)31))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)33))
                {
                    return false;
                }
                break;
            // STEP_47 needs DrogenLv 4 and at least 3000 Stone, so 2999 is not enough. It stops
            // once its flag 35 is set.
            case (ushort)BeginerStepIDType.STEP_47:
                if (Main.SaveData.DrogenLv < 4)
                {
                    return false;
                }
                if (Main.SaveData.Stone < 3000)
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)35))
                {
                    return false;
                }
                break;
            // STEP_48 needs the mailbox to exist and be active in the hierarchy on the Alliance
            // tab, infinity flag 237 set and flag 100 unset.
            case (ushort)BeginerStepIDType.STEP_48:
                if (Main.UIManager.UIMailBox == null)
                {
                    return false;
                }
                if (Main.UIManager.UIMailBox.gameObject.activeInHierarchy == false)
                {
                    return false;
                }
                if (UI_MailBox.CurrentTab != UI_MailBox.TabTypes.Alliance)
                {
                    return false;
                }
                if (!Main.SaveData.FlagS.GetFlag_Infinity(237))
                {
                    return false;
                }
                if (Main.SaveData.FlagS.GetFlag_Infinity(100))
                {
                    return false;
                }
                // The first alliance slot must be empty (ID 0) or hold ID 39. Reading
                // AllianceMember[0] assumes the array has at least one entry.
                if (Main.SaveData.Mail.AllianceMember[0].MemberID != 0 && Main.SaveData.Mail.AllianceMember[0].MemberID != 39)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)36))
                {
                    return false;
                }
                break;
            // The alliance chain: each step needs the previous step's flag and not its own. By
            // flag the order is STEP_48 (36), STEP_53 (40), STEP_49 (37), STEP_54 (41), STEP_55
            // (42), STEP_56 (43), STEP_57 (44), STEP_58 (45), STEP_59 (46), STEP_60 (47).
            case (ushort)BeginerStepIDType.STEP_49:
                if (Main.UIManager.UIMailBox == null)
                {
                    return false;
                }
                if (Main.UIManager.UIMailBox.gameObject.activeInHierarchy == false)
                {
                    return false;
                }
                if (Main.SaveData.FlagS.GetFlag_Infinity(100))
                {
                    return false;
                }
                if (Main.SaveData.Mail.AllianceMember[0].MemberID != 39)
                {
                    return false;
                }
                // A research already chosen (SelectIndex above 0) retires STEP_49 and STEP_54,
                // while STEP_57 further down requires one to be chosen.
                if (Main.SaveData.ResearchID.SelectIndex > 0)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)40))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)37))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_50:
                if (Main.SaveData.DrogenLv < 9)
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)38))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_53:
                if (Main.SaveData.FlagS.GetFlag_Infinity(100))
                {
                    return false;
                }
                if (Main.UIManager.UIMailBox == null)
                {
                    return false;
                }
                if (Main.UIManager.UIMailBox.gameObject.activeInHierarchy == false)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)36))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)40))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_54:
                if (Main.SaveData.FlagS.GetFlag_Infinity(100))
                {
                    return false;
                }
                if (Main.SaveData.ResearchID.SelectIndex > 0)
                {
                    return false;
                }
                if (Main.SaveData.Mail.AllianceMember[0].MemberID != 39)
                {
                    return false;
                }
                // STEP_54 also needs both DFood and DStone of the first member to be nonzero. A
                // zero in either blocks it.
                if (Main.SaveData.Mail.AllianceMember[0].DFood == 0 || Main.SaveData.Mail.AllianceMember[0].DStone == 0)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)37))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)41))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_55:
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)41))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)42))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_56:
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)42))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)43))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_57:
                if (Main.SaveData.Mail.AllianceMember[0].MemberID != 39)
                {
                    return false;
                }
                if (Main.SaveData.ResearchID.SelectIndex == 0)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)43))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)44))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_58:
                if (Main.UIManager.UIMailBox == null)
                {
                    return false;
                }
                if (Main.UIManager.UIMailBox.gameObject.activeInHierarchy == false)
                {
                    return false;
                }
                if (Main.SaveData.Mail.AllianceMember[0].MemberID != 39)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)44))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)45))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_59:
                if (Main.UIManager.UITroop == null)
                {
                    return false;
                }
                if (Main.UIManager.UITroop.gameObject.activeInHierarchy == false)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)8))
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)45))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)46))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_60:
                if (Main.UIManager.UIEquipment == null)
                {
                    return false;
                }
                if (Main.UIManager.UIEquipment.gameObject.activeInHierarchy == false)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)46))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)47))
                {
                    return false;
                }
                break;
            // Needs DrogenLv at or above N3 of parameter row 216, flag 49 unset, and the dragon
            // skill window as the currently open UI.
            case (ushort)BeginerStepIDType.STEP_61:
                if (Main.SaveData.DrogenLv < Main.TableManager.GetParm(216).N3)
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)49))
                {
                    return false;
                }
                if(Main.UIManager.CurOpenUI_ID != (int)UI_NUM.UI_DSKILL)
                {
                    return false;
                }
                break;
            // STEP_62, STEP_64, STEP_65, STEP_66 and STEP_72 all stay due until STEP_66's own flag
            // 49 is set.
            case (ushort)BeginerStepIDType.STEP_62:
                if (Main.SaveData.Beginer.Pass((ushort)49))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_64:
                if (Main.SaveData.Beginer.Pass((ushort)49))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_65:
                if (Main.SaveData.Beginer.Pass((ushort)49))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_66:
                if (Main.SaveData.Beginer.Pass((ushort)49))
                {
                    return false;
                }
                break;
            case (ushort)BeginerStepIDType.STEP_67:
                if (!Main.SaveData.Beginer.Pass((ushort)11))
                {
                    return false;
                }
                if (Main.SaveData.Tech_Tree.Opened((ushort)26))
                {
                    return false;
                }
                break;
            // Shared by STEP_70 and STEP_71: castle level 1 or lower, STEP_19's flag 21 set and
            // STEP_71's flag 50 unset.
            case (ushort)BeginerStepIDType.STEP_70:
            case (ushort)BeginerStepIDType.STEP_71:
                if (Main.SaveData.CastleLv > 1)
                {
                    return false;
                }
                if (!Main.SaveData.Beginer.Pass((ushort)21))
                {
                    return false;
                }
                if (Main.SaveData.Beginer.Pass((ushort)50))
                {
                    return false;
                }
                break;
            // STEP_69 must first pass all of STEP_70's conditions through a recursive call, then
            // the scene and open-window tests below.
            case (ushort)BeginerStepIDType.STEP_69:
                // STEP_69 requires STEP_70's conditions as well as the main scene with the main screen
                // open.
                if (!this.BeginerCheck((ushort)BeginerStepIDType.STEP_70))
                {
                    return false;
                }
                if (Main.GameStatus != EGameStatus.Main || Main.UIManager.CurOpenUI_ID != (int)UI_NUM.UI_MAIN)
                {
                    return false;
                }
                // The first building with ID 101 decides: the step is due only while that building
                // has no level-up entry. With no building 101 at all, the step is due.
                for (int BuildIDIdx = 0; BuildIDIdx < Main.SaveData.Map.BuildS.Length; BuildIDIdx++)
                {
                    if (Main.SaveData.Map.BuildS[BuildIDIdx].ID == 101)
                    {
                        return Main.SaveData.Map.LvUpInfoS.GetBuildBySerial(Main.SaveData.Map.BuildS[BuildIDIdx].Serial) == null;
                    }
                }
                return true;
            case (ushort)BeginerStepIDType.STEP_72:
                if (Main.SaveData.Beginer.Pass((ushort)49))
                {
                    return false;
                }
                break;
            // Passing any extra argument skips the main-scene test, so callers in other scenes can
            // still ask; the flag and general tests always apply. Flag 268 is set by
            // BeginerFinish(STEP_114).
            case (ushort)BeginerStepIDType.STEP_111:
                {
                    if (paramS.Length == 0 && Main.GameStatus != EGameStatus.Main)
                    {
                        return false;
                    }
                    if(Main.SaveData.FlagS.GetFlag_Infinity(268))
                    {
                        return false;
                    }
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(237))
                    {
                        return false;
                    }
                    if (!Main.SaveData.GeneralBag.HasAnyCanFightGeneral)
                    {
                        return false;
                    }
                }
                break;
            // Same tests as STEP_111, except that the main scene is always required.
            case (ushort)BeginerStepIDType.STEP_112:
            case (ushort)BeginerStepIDType.STEP_113:
            case (ushort)BeginerStepIDType.STEP_114:
                {
                    if (Main.GameStatus != EGameStatus.Main)
                    {
                        return false;
                    }
                    if (Main.SaveData.FlagS.GetFlag_Infinity(268)) {
                        return false;
                    }
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(237)) {
                        return false;
                    }
                    if (!Main.SaveData.GeneralBag.HasAnyCanFightGeneral)
                    {
                        return false;
                    }
                }
                break;
            // Runs only after STEP_114 has set flag 268, and while IsShowTalk86 is true.
            // BeginerDo(STEP_114) sets that marker and BeginerDo(STEP_115) clears it.
            case (ushort)BeginerStepIDType.STEP_115:
            {
                if (!Main.SaveData.FlagS.GetFlag_Infinity(268)) {
                    return false;
                }
                if (!Main.SaveData.FlagS.GetFlag_Infinity(237)) {
                    return false;
                }
                if (!this.IsShowTalk86) {
                    return false;
                }
            }
            break;
            // Steps 117 to 124 are retired together by flag 270, which BeginerFinish sets when
            // STEP_124 ends.
            case (ushort)BeginerStepIDType.STEP_117:
                {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(270))
                    {
                        return false;
                    }
                    if (!Main.SaveData.GeneralBag.HasAnyCanFightGeneral)
                    {
                        return false;
                    }
                }
                break;
            case (ushort)BeginerStepIDType.STEP_118:
                {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(270))
                    {
                        return false;
                    }
                    if (!Main.SaveData.GeneralBag.HasAnyCanFightGeneral)
                    {
                        return false;
                    }
                    // paramS is null only when a caller passes null explicitly. Called with no
                    // extra arguments it is an empty array and paramS[0] throws, so callers pass a
                    // view or null.
                    if (paramS == null)
                    {
                        return false;
                    }
                    // paramS[0] must be a GeneralContentView; any other type becomes null through
                    // the as cast before v.Index is read. The step is not due when the general at
                    // that index is already owned.
                    if (paramS[0] != null)
                    {
                        UI_General.GeneralContentView v = paramS[0] as UI_General.GeneralContentView;
                        if (Main.SaveData.GeneralBag.HasGeneral(v.Index))
                        {
                            return false;
                        }
                    }
                }
                break;
            case (ushort)BeginerStepIDType.STEP_119:
                {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(270))
                    {
                        return false;
                    }
                    if (!Main.SaveData.GeneralBag.HasAnyCanFightGeneral)
                    {
                        return false;
                    }
                    if (paramS == null)
                    {
                        return false;
                    }
                    // STEP_119 needs a non-null first argument but does not look inside it.
                    if (paramS[0]==null)
                    {
                        return false;
                    }
                }
                break;
            case (ushort)BeginerStepIDType.STEP_121:
            case (ushort)BeginerStepIDType.STEP_122:
            case (ushort)BeginerStepIDType.STEP_123:
            case (ushort)BeginerStepIDType.STEP_124:
                {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(270))
                    {
                        return false;
                    }
                    if (!Main.SaveData.GeneralBag.HasAnyCanFightGeneral)
                    {
                        return false;
                    }
                }
                break;
            // Groups retired by infinity flags set in BeginerFinish: 271 by STEP_126, 272 by
            // STEP_127, 273 by STEP_128, 274 by STEP_130 and 276 by STEP_139.
            case (ushort)BeginerStepIDType.STEP_125:
            case (ushort)BeginerStepIDType.STEP_126:
                {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(271))
                    {
                        return false;
                    }
                    if (!Main.SaveData.GeneralBag.HasAtkGeneral())
                    {
                        return false;
                    }
                }
                break;
            // Requires at least two generals able to fight. A CanFightNum of 1 leaves the step not
            // due.
            case (ushort)BeginerStepIDType.STEP_127:
                {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(272))
                    {
                        return false;
                    }
                    if (Main.SaveData.GeneralBag.CanFightNum < 2)
                    {
                        return false;
                    }
                }
                break;
            case (ushort)BeginerStepIDType.STEP_128:
            case (ushort)BeginerStepIDType.STEP_129:
                {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(273))
                    {
                        return false;
                    }
                    if (!Main.SaveData.GeneralBag.HasAnyGeneral)
                    {
                        return false;
                    }
                }
                break;
            case (ushort)BeginerStepIDType.STEP_130:
                {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(274))
                    {
                        return false;
                    }
                    if (!Main.SaveData.GeneralBag.HasAnyGeneral)
                    {
                        return false;
                    }
                }
                break;
            case (ushort)BeginerStepIDType.STEP_131:
            case (ushort)BeginerStepIDType.STEP_132:
            case (ushort)BeginerStepIDType.STEP_133:
            case (ushort)BeginerStepIDType.STEP_134:
            case (ushort)BeginerStepIDType.STEP_136:
            case (ushort)BeginerStepIDType.STEP_137:
            case (ushort)BeginerStepIDType.STEP_138:
            case (ushort)BeginerStepIDType.STEP_139:
            case (ushort)BeginerStepIDType.STEP_140:
                {
                    if (Main.SaveData.FlagS.GetFlag_Infinity(276))
                    {
                        return false;
                    }
                    if (!Main.SaveData.GeneralBag.HasAnyCanFightGeneral)
                    {
                        return false;
                    }
                }
                break;
            // Due only after flag 268 is set and until flag 351 is set, which
            // BeginerFinish(STEP_141) does.
            case (ushort)BeginerStepIDType.STEP_141:
                {
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(268)) {
                        return false;
                    }
                    if (Main.SaveData.FlagS.GetFlag_Infinity(351)) {
                        return false;
                    }
                }
                break;
            // Unknown steps are never due, which also stops BeginerSet from recording them.
            default:
                return false;
        }
        return true;
    }
    /// <summary>
    /// Only the primary light counts here. MainSceneCheck uses this to hold back the paid gift
    /// window while a highlight is on screen.
    /// </summary>
    public bool CheckBeginnerLightExist()
    {
        if (this.Light == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Destroys both lights through their setters, which call Destroy on the stored objects.
    /// </summary>
    public void CleanBeginnerLight()
    {
        this.Light = null;
        this.Light2 = null;
    }

    /// <summary>
    /// Called with the UI_NUM of a window that has just opened. It finishes steps that opening this
    /// window completes, then starts the first due follow-up for that window. Most branches run
    /// only while STEP_99 is due, that is, while flag 153 is unset.
    /// </summary>
    public void UiOpenCheck(int uiNum)
    {
        switch ((UI_NUM)uiNum)
        {
            case UI_NUM.UI_TASK:
                // Opening the task window starts STEP_98, the battle record tab highlight, while
                // the tutorial is active.
                if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_99) && this.BeginerCheck((ushort)BeginerStepIDType.STEP_98))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_98);
                }
                break;
            case UI_NUM.UI_TROOP:
                // Opening the troop window completes STEP_14 and STEP_58, whichever of them is
                // due, before any follow-up starts.
                if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_14))
                {
                    this.BeginerFinish((ushort)BeginerStepIDType.STEP_14);
                }
                if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_58))
                {
                    this.BeginerFinish((ushort)BeginerStepIDType.STEP_58);
                }
                // While the tutorial is active, the first due of STEP_15, STEP_44 and STEP_59
                // starts, with STEP_59 locked. Once flag 153 is set the else branch always runs,
                // and only STEP_44 and STEP_59 remain.
                if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_99))
                {
                    if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_15))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_15);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_44))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_44);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_59))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_59, true);
                    }
                }
                else if (Main.SaveData.FlagS.GetFlag_Infinity(153))
                {
                    if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_44))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_44);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_59))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_59, true);
                    }
                }
                break;
            case UI_NUM.UI_TECHNOLOGY:
                // Opening the technology window completes STEP_11, then starts STEP_12, STEP_43 or
                // STEP_47, whichever is due first.
                if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_99) && this.BeginerCheck((ushort)BeginerStepIDType.STEP_11))
                {
                    this.BeginerFinish((ushort)BeginerStepIDType.STEP_11);
                }
                if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_99))
                {
                    if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_12))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_12);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_43))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_43);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_47))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_47);
                    }
                }
                break;
            case UI_NUM.UI_LVUP_DETAIL:
                // STEP_9 starts locked. STEP_37 is checked in this block and again at the end of
                // the case, so a still-due STEP_37 can be started twice in one call; the second
                // start replaces the lights from the first.
                if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_99))
                {
                    if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_9))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_9, true);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_37))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_37);
                    }
                }
                // UITechnology is read without a null test, so the technology window object must
                // already exist when the level-up detail window opens.
                if (Main.UIManager.UITechnology.Opened && Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_99) && this.BeginerCheck((ushort)BeginerStepIDType.STEP_13))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_13);
                }
                // Each BeginerDo begins by destroying both lights, so the last call made here
                // decides which highlight stays on screen.
                if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_99) && this.BeginerCheck((ushort)BeginerStepIDType.STEP_37))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_37);
                }
                break;
            case UI_NUM.UI_MAILBOX:
                // Only the Alliance tab moves the alliance chain forward. The first due of STEP_54
                // to STEP_58 starts, locked.
                if (UI_MailBox.CurrentTab == UI_MailBox.TabTypes.Alliance)
                {
                    if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_54))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_54, true);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_55))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_55, true);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_56))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_56, true);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_57))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_57, true);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_58))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_58, true);
                    }
                }
                break;
            case UI_NUM.UI_EQUIPMENT:
                // Opening equipment completes STEP_59, whose UI filter lets only the troop
                // window's first equip button through, and then starts STEP_60.
                if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_59))
                {
                    Main.BeginerManager.BeginerFinish((ushort)BeginerStepIDType.STEP_59);
                }
                if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_60))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_60);
                }
                break;
            case UI_NUM.UI_GENERAL:
                // Switches the general window to its main tab before STEP_113 highlights the first
                // sorted general in it.
                if (Main.UIManager.UIGeneral != null && Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_113))
                {
                    Main.UIManager.UIGeneral.On_TabClick(UI_General.ETabType.Main);
                    Main.BeginerManager.BeginerDo((ushort)BeginerStepIDType.STEP_113, true);
                }
                break;
            case UI_NUM.UI_GENERAL_COMMON:
                // The mixture view leads to STEP_122 and the skill view to STEP_134.
                switch (UI_GeneralCommon.GetCurrentContentType)
                {
                    case UI_GeneralCommon.EContentType.Mixture:
                        if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_122))
                        {
                            Main.BeginerManager.BeginerDo((ushort)BeginerStepIDType.STEP_122, true);
                        }
                        break;
                    case UI_GeneralCommon.EContentType.Skill:
                        if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_134))
                        {
                            Main.BeginerManager.BeginerDo((ushort)BeginerStepIDType.STEP_134, true);
                        }
                        break;
                }
                // Repeats the STEP_122 start when the mixture view is current and the step is
                // still due; the repeated BeginerDo replaces the light placed just above.
                if (UI_GeneralCommon.GetCurrentContentType == UI_GeneralCommon.EContentType.Mixture && Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_122))
                {
                    Main.BeginerManager.BeginerDo((ushort)BeginerStepIDType.STEP_122, true);
                }
                break;
            case UI_NUM.UI_DSKILL:
                // Opening the dragon skill window completes STEP_11. It then starts STEP_67, or
                // else STEP_112, or else STEP_61.
                if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_99))
                {
                    if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_11))
                    {
                        this.BeginerFinish((ushort)BeginerStepIDType.STEP_11);
                    }
                    if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_67))
                    {
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_67);
                    }
                    else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_112))
                    {
                        // The beginner window is closed before STEP_112 starts because that step's
                        // case does not set a window style and only places a light.
                        Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
                        this.BeginerDo((ushort)BeginerStepIDType.STEP_112, true);
                    }
                    else if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_61))
                    {
                        Main.BeginerManager.BeginerDo((ushort)BeginerStepIDType.STEP_61, true);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Starts Step. It clears both lights, stores the lock and makes Step the current step for the
    /// input filters. It then shows the step's window style and places a highlight. Many cases
    /// return early when their target object is missing, leaving the lock and current step set but
    /// no light shown. Steps without a case only set the lock and current step.
    /// </summary>
    public void BeginerDo(ushort Step, bool isLock = false, params object[] paramS)
    {
        // Clearing both lights first means every step begins with no stray highlight from the
        // previous step.
        this.Light = null;
        this.Light2 = null;
        // The bool becomes a new CLock stamped with the current time, so the 120-second expiry
        // starts again with every step.
        this.isLock = isLock;
        // BeginerTouchCheck and BeginerUICheck switch on this value until another step starts or
        // an IsLock assignment resets it.
        this._NowDoStep = Step;
        switch ((BeginerStepIDType)Step)
        {
            case BeginerStepIDType.STEP_1:
                {
                    // Every case sets the style before showing UI_BEIGINER, so the window opens
                    // with this step's layout and text.
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Name, (ushort)BeginerStepIDType.STEP_1);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    Main.UIManager.UIMenuList.ReSetMainList();
                }
                break;
            case BeginerStepIDType.STEP_2:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_2);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    // Flag 262 is set when STEP_2 starts, not when it finishes, and is sent to the
                    // server right away. This also retires STEP_107.
                    Main.SaveData.FlagS.SetFlag_Infinity(262, true);
                    Main.NetManage.SendMsg_009_004(262);
                }
                break;
            case BeginerStepIDType.STEP_3:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_3);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    // Shows the menu list and calls DoMove before looking up menu item (1, 0),
                    // which is the highlight target.
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true);
                    Main.UIManager.UIMenuList.DoMove();
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(1, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    // The light placement pattern used throughout: a fixed offset, here -50 on x
                    // and -10 on z, is converted from world-local to camera-local units and added
                    // to the target's world position. The same point is passed as both positions,
                    // so the light does not travel.
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            // STEP_108 plays a built-in replay. It sets record type 2 and index 0, closes the
            // mailbox, replay-count and play-again windows, clears main mode and opens the replay
            // city view.
            case BeginerStepIDType.STEP_108:
                Main.FightDataManager.battleRecordType = 2;
                Main.FightDataManager.battleRecordIndex = 0;
                // A ReplayVersion of 0 or below is replaced with 100 before the replay starts.
                if(Main.TableManager.GetBeginerReplay.ReplayVersion <= 0)
                {
                    Main.TableManager.GetBeginerReplay.ReplayVersion = 100;
                }
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_MAILBOX);
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_REPLAY_COUNT);
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_PLAY_AGAIN);
                Main.MainSceneManager.ClearMainMode();
                Main.FightDataManager.ViewCity(FightDataManage.Kind.Replay, Main.TableManager.GetBeginerReplay, FightDataManage.ExitKind.None);
                break;
            // STEP_100 shows no beginner window. MainSceneCheck starts it for STEP_101, STEP_102
            // or STEP_103 to highlight menu item (1, 0) again.
            case BeginerStepIDType.STEP_100:
                {
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true);
                    Main.UIManager.UIMenuList.ReSetMainList();

                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(1, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_4:
                {
                    // Opens the battle select window before reading its start button, so the
                    // button exists. The light sits 80 units to its right.
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BATTLE_SELECT, true);
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(80f, 0f, -10f));
                    GameObject gameObject = Main.UIManager.UIBattleSelect.Btn_BattleStart.gameObject;
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_73:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.MessageBox, (ushort)BeginerStepIDType.STEP_73);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_74:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_74);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_75:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_75);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Menu item (12, 0) is the same target used by STEP_11 and STEP_111.
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(12, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_5:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Troop, (ushort)BeginerStepIDType.STEP_5);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Tries menu items 4, 14, 23 and 42 in that order and highlights the first one
                    // that exists.
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(4, 0);
                    if (gameObject == null)
                    {
                        gameObject = Main.UIManager.UIMenuList.GetItem(14, 0);
                        if (gameObject == null)
                        {
                            gameObject = Main.UIManager.UIMenuList.GetItem(23, 0);
                            if (gameObject == null)
                            {
                                gameObject = Main.UIManager.UIMenuList.GetItem(42, 0);
                            }
                        }
                    }

                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_6:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_6);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_7:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_7);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // The light goes at an offset of (-100, -100, -200) from the defender whose
                    // data ID is 103. With no such defender in DefancerList, the light is placed
                    // at Vector3.zero.
                    Vector3 targetPosition = Vector3.zero;
                    foreach (BattleUnit battleUnit in Main.SceneManager.DefancerList.Values)
                    {
                        BattleData BattleData = battleUnit.Data;
                        if (BattleData.ID == 103)
                        {
                            targetPosition = battleUnit.Position + new Vector3(-100f, -100f, -200f);
                            break;
                        }
                    }

                    this.Light = Main.RenderManager.ShowLightObject(62, 0, targetPosition, targetPosition);
                }
                break;
            case BeginerStepIDType.STEP_8:
            // STEP_8 and STEP_20 highlight the hint window's Btn_L, the same object BeginerUICheck
            // singles out for these steps. UIHint must exist, since it is read without a null
            // test.
            case BeginerStepIDType.STEP_20:
                {
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-10f, 0f, -10f));
                    GameObject gameObject = Main.UIManager.UIHint.Btn_L.gameObject;
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_9:
            // STEP_9, STEP_34 and STEP_71 share the level-up detail window's OK button, 100 units
            // to its left.
            case BeginerStepIDType.STEP_34:
            case BeginerStepIDType.STEP_71:
                {
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-100f, 0f, -10f));
                    GameObject gameObject = Main.UIManager.UILvupDetail.Btn_OK.gameObject;
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_10:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_10);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-10f, 0f, -10f));
                    // Highlights the hint window's finish button, the object BeginerUICheck
                    // singles out for STEP_10.
                    GameObject gameObject = Main.UIManager.UIHint.Btn_Finish.gameObject;
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_11:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_11);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true);
                    Main.UIManager.UIMenuList.ReSetMainList();

                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(12, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_12:
                {
                    // Highlights tech 26's node, the tech whose opening STEP_14's check waits for.
                    GameObject gameObject = Main.UIManager.UITechnology.GetTechGObj(26);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(60f, 70f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_13:
                {
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-100f, 0f, -10f));
                    GameObject gameObject = Main.UIManager.UILvupDetail.Btn_OK.gameObject;
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_14:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_14);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true);
                    Main.UIManager.UIMenuList.DoMove();

                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(2, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_15:
                {
                    // Returns when the troop window has not been created. The Tab3 support
                    // delegate's GameObject is the target.
                    if (Main.UIManager.UITroop == null)
                    {
                        return;
                    }
                    GameObject gameObject = Main.UIManager.UITroop.Tab3_SupportDelegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_16:
                {
                    // Highlights the troop window's cell for unit 26.
                    GameObject gameObject = Main.UIManager.UITroop.GetUnitCell(26);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_17:
                {
                    // Targets the immediate training button. STEP_17's check requires a troop to
                    // be in training.
                    GameObject gameObject = Main.UIManager.UITroop.ImmediateTrainingButton.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_18:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_18);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Highlights mission object 6 in the mission detail window, then arranges for
                    // PlayStep18Light to run.
                    GameObject gameObject = Main.UIManager.UIMissionDetail.GetMissionObj(6);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-14f, 35f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                    // If the loading screen accepts the event, the extra light plays when loading
                    // ends. If it refuses and loading has already finished, the light plays
                    // immediately. Otherwise it does not play.
                    if (!Main.UIManager.UILoading.RegisterLoadingEvent(new Action(this.PlayStep18Light)))
                    {
                        if (Main.UIManager.UILoading.IsLoadingFinish)
                        {
                            this.PlayStep18Light();
                        }
                    }
                }
                break;
            case BeginerStepIDType.STEP_19:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_19);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Same placement as STEP_7, at the defender with ID 103.
                    Vector3 targetPosition = Vector3.zero;
                    foreach (BattleUnit battleUnit in Main.SceneManager.DefancerList.Values)
                    {
                        BattleData BattleData = battleUnit.Data;
                        if (BattleData.ID == 103)
                        {
                            targetPosition = battleUnit.Position + new Vector3(-100f, -100f, -200f);
                            break;
                        }
                    }

                    this.Light = Main.RenderManager.ShowLightObject(62, 0, targetPosition, targetPosition);
                }
                break;
            case BeginerStepIDType.STEP_21:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_21);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true);
                    Main.UIManager.UIMenuList.DoMove();
                    // Opens and moves the menu list, then highlights item (0, 0). BeginerUICheck
                    // lets that item and the ground through for STEP_21.
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(0, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_22:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_22);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Highlights the view position of block (10, 2), the only block
                    // BeginerTouchCheck lets STEP_22 press or tap.
                    Vector3 targetPosition = GlobalFunction.GetBuildViewPosition((byte)10, (byte)2, 1);
                    this.Light = Main.RenderManager.ShowLightObject(62, 0, targetPosition, targetPosition);
                    // Set only after the light has been placed; this case has no early return.
                    this._IsBeginStep22Showed = true;
                }
                break;
            case BeginerStepIDType.STEP_23:
                {
                    // Hides the recycle button and takes the allowed build spots from paramS[0].
                    // Called without an argument, the previous list is kept.
                    Main.UIManager.UIEndBuilding.CloseRecycleButton();
                    if (paramS.Length > 0 && paramS[0] != null)
                    {
                        this.AvailableBuildingSpot = (paramS[0] as List<RBlockPos>);
                    }
                }
                break;
            case BeginerStepIDType.STEP_24:
                {
                    Main.UIManager.UIEndBuilding.CloseRecycleButton();
                    if (paramS.Length > 0 && paramS[0] != null)
                    {
                        this.AvailableBuildingSpot = (paramS[0] as List<RBlockPos>);
                    }
                }
                break;
            case BeginerStepIDType.STEP_25:
                {
                    // Shows the build window, then creates a preview sprite of building 107. The
                    // light runs from the preview toward menu item 107.
                    Main.UIManager.UIEndBuilding.CloseRecycleButton();
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Build, (ushort)BeginerStepIDType.STEP_25);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(107, 0);
                    if (gameObject == null)
                    {
                        return;
                    }

                    // Assigning Ghost destroys any earlier preview. Position and rotation are set
                    // before the parent; Unity's Transform.parent keeps the world pose, so (960,
                    // 384) ends up as a world position.
                    Ghost = new GameObject().AddComponent<UISprite>();
                    Ghost.transform.localPosition = new Vector3(960, 384);
                    Ghost.transform.localEulerAngles = GLOBALCONST.SCENE_ROTATION_INIT;
                    Ghost.transform.parent = GlobalFunction.RenderGround.transform;
                    GlobalFunction.SetSprite(Ghost, "B107_IDLE_RB_1", string.Empty);
                    Ghost.color = new Color(1, 1, 1, 0.5f);
                    Ghost.gameObject.layer = 10;

                    // The preview's scale pulses back and forth between 256 and 281.6 (256 × 1.1).
                    TweenScale tween = Ghost.gameObject.AddComponent<TweenScale>();
                    tween.from = Vector3.one * 256;
                    tween.to = Vector3.one * 256 * 1.1f;
                    tween.style = UITweener.Style.PingPong;
                    tween.Play(true);
                    // On Main.OnChange, the handler removes the preview by setting Ghost to null,
                    // which destroys its GameObject. Each run of STEP_25 subscribes another
                    // handler; later handlers find Ghost already null and do nothing.
                    Main.OnChange += delegate ()
                    {
                        if (Ghost != null)
                        {
                            Ghost = null;
                        }
                    };

                    // This overload gets the preview's position and the menu item's position as
                    // two separate points, unlike the UI lights that repeat one point.
                    this.Light = Main.RenderManager.ShowLightObject(64, 0, 1, this.Ghost.transform.position, gameObject.transform.position, null, null);
                }
                break;
            case BeginerStepIDType.STEP_26:
                {
                    Main.UIManager.UIEndBuilding.CloseRecycleButton();
                    // Removes the preview left by STEP_25 when the next build step starts.
                    Ghost = null;
                }
                break;
            case BeginerStepIDType.STEP_27:
                {
                    // Refreshes the recycle state before highlighting the build button.
                    Main.UIManager.UIEndBuilding.RefreshRecycle();
                    GameObject gameObject = Main.UIManager.UIEndBuilding.Btn_Build_Delegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_28:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_28);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Targets the hint window's troop-assign object, 185 units to its left.
                    GameObject gameObject = Main.UIManager.UIHint.GOTroopAssign;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-185f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_29:
                {
                    // Falls back from menu item 1 to item 6 and then to item 26.
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(1, 0);
                    if (gameObject == null)
                    {
                        gameObject = Main.UIManager.UIMenuList.GetItem(6, 0);
                        if (gameObject == null)
                        {
                            gameObject = Main.UIManager.UIMenuList.GetItem(26, 0);
                        }
                    }
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_30:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_30);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Highlights the mission detail window's PvP button. STEP_30's check requires
                    // tech 6 to be opened.
                    GameObject gameObject = Main.UIManager.UIMissionDetail.Btn_PVP.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, -10f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_31:
                // paramS[0] and paramS[1] must be boxed bytes giving the block's X and Y. The
                // light goes to that block's view position, replacing any current Light.
                this.ShowSceneBeginerLight(GlobalFunction.GetBuildViewPosition((byte)paramS[0], (byte)paramS[1], 1));
                break;
            // STEP_32 shows nothing; starting it only changes the lock and the current step.
            case BeginerStepIDType.STEP_32:
                {
                }
                break;
            case BeginerStepIDType.STEP_33:
                {
                    // Resets the main menu list before highlighting item (1, 0), as STEP_141 does.
                    Main.UIManager.UIMenuList.ReSetMainList();
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(1, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_35:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_35);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_36:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Quant, (ushort)BeginerStepIDType.STEP_36);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Highlights the parent object of the main UI's troop-attack open label.
                    GameObject gameObject = Main.UIManager.UIMain.Lbl_Open_TroopAtk.cachedTransform.parent.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-32f, -5f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_37:
                {
                    // Places two lights on the technology window's back button: one at the button
                    // itself and, stored in Light2, a second one 20 units to its right.
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(0f, 0f, 0f));
                    GameObject gameObject = Main.UIManager.UITechnology.Btn_Back.gameObject;
                    this.Light = Main.RenderManager.ShowUILightObject(65, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);

                    targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(20f, 0f, -10f));
                    this.Light2 = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_38:
                {
                    // Records STEP_38 before showing the window. BeginerFinish closes the beginner
                    // window and clears Light, so showing the window afterwards keeps it visible.
                    // The finish sets flag 146 and pass flag 26.
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.TroopEnough, (ushort)BeginerStepIDType.STEP_38);
                    if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_38))
                    {
                        Main.BeginerManager.BeginerFinish((ushort)BeginerStepIDType.STEP_38, true);
                    }
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_39:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_39);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Targets the cooldown slider of the battle time window. STEP_40 uses the same
                    // slider with a larger offset.
                    GameObject gameObject = Main.UIManager.UIBattleTime.Slider_ColdDown.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(30f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                    // Marked only after the light is placed. A missing slider returns early and
                    // leaves the marker false.
                    _IsBeginStep39Finish = true;
                }
                break;
            case BeginerStepIDType.STEP_40:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_40);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    GameObject gameObject = Main.UIManager.UIBattleTime.Slider_ColdDown.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(405f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                    _IsBeginStep40Finish = true;
                }
                break;
            case BeginerStepIDType.STEP_41:
                {
                    // The IconAndTalk style shows Sprite_InfoIcon. MakePixelPerfect resizes it to
                    // the new sprite's native size.
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.IconAndTalk, (ushort)BeginerStepIDType.STEP_41);
                    Main.UIManager.UIEndBuilding.RefreshRecycle();
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    GlobalFunction.SetSprite(Main.UIManager.UIBeginer.Sprite_InfoIcon, "BTN_015", string.Empty);
                    Main.UIManager.UIBeginer.Sprite_InfoIcon.MakePixelPerfect();
                }
                break;
            case BeginerStepIDType.STEP_43:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.IconAndTalk, (ushort)BeginerStepIDType.STEP_43);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    GlobalFunction.SetSprite(Main.UIManager.UIBeginer.Sprite_InfoIcon, "P036", string.Empty);
                    Main.UIManager.UIBeginer.Sprite_InfoIcon.MakePixelPerfect();
                    // Switches the technology window to its troop page before looking up tech 36,
                    // so the node exists.
                    Main.UIManager.UITechnology.ChangeToTroopPage();
                    GameObject gameObject = Main.UIManager.UITechnology.GetTechGObj(36);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 40f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_44:
                {
                    GameObject gameObject = Main.UIManager.UITroop.UpgradeButton.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_45:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_45);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_46:
                {
                    // Highlights the rank window's unit icon panel; the UIRank object must already
                    // exist.
                    GameObject gameObject = Main.UIManager.UIRank.UnitLocalIconPanel.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_47:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_47);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Switches to the troop page before reading the build anchor button.
                    Main.UIManager.UITechnology.ChangeToTroopPage();
                    GameObject gameObject = Main.UIManager.UITechnology.Btn_BuildAnchor.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-70f, 60f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_48:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_48);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    if (Main.UIManager.UIMailBox == null)
                    {
                        return;
                    }
                    // Pulses the invitation code between its own color and red, its scale between
                    // 26 and 28, and its background width between 180 and 200, each as a 0.8 s
                    // ping-pong. BeginerFinish(STEP_48) stops these tweens and restores the sizes.
                    GlobalFunction.SetTweenColor(Main.UIManager.UIMailBox.AllianceInvitationCode.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 0.8f, Main.UIManager.UIMailBox.AllianceInvitationCode.color, Color.red);
                    GlobalFunction.SetTweenScale(Main.UIManager.UIMailBox.AllianceInvitationCode.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 0.8f, new Vector3(26, 26), new Vector3(28, 28));
                    GlobalFunction.SetTweenScale(Main.UIManager.UIMailBox.AllianceInvitationCodeBG.gameObject, UITweener.Style.PingPong, UITweener.Method.EaseIn, 0.8f, new Vector3(180, 30), new Vector3(200, 30));

                    if (Main.UIManager.UIMailBox != null)
                    {
                        // Hides the alliance helper while the code is highlighted.
                        Main.UIManager.UIMailBox.AllianceHelper.gameObject.SetActive(false);
                    }
                }
                break;
            case BeginerStepIDType.STEP_49:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_49);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_50:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_50);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    GameObject gameObject = Main.UIManager.UIHint.Btn_B.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_51:
                {
                    // Shows the Alliance2 style. MainSceneCheck starts this step without a lock on
                    // its device-transfer path.
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Alliance2, (ushort)BeginerStepIDType.STEP_51);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_52:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_52);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Highlights the mission detail window's back button, as STEP_96 also does.
                    GameObject gameObject = Main.UIManager.UIMissionDetail.Btn_Back.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(20f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_53:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_53);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    // Sends SendMsg_014_014 while flag 98 is unset and the first alliance member
                    // is not ID 39. An empty slot (ID 0) also fails the test against 39.
                    if (!Main.SaveData.FlagS.GetFlag_Infinity(98))
                    {
                        if (Main.SaveData.Mail.AllianceMember[0].MemberID == 0 || Main.SaveData.Mail.AllianceMember[0].MemberID != 39)
                        {
                            Main.NetManage.SendMsg_014_014();
                        }
                    }
                }
                break;
            case BeginerStepIDType.STEP_54:
                {
                    // STEP_54 to STEP_58 all place lights at fixed offsets from the mailbox root
                    // object. Only STEP_54 also requires the Alliance tab to be current.
                    GameObject gameObject = Main.UIManager.UIMailBox.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    if (UI_MailBox.CurrentTab != UI_MailBox.TabTypes.Alliance)
                    {
                        return;
                    }
                    // For STEP_54 the light sits at (-90, 112) from the mailbox root and uses
                    // light ID 81, unlike the 61 used by STEP_56 to 58.
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-90f, 112f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_55:
                {
                    GameObject gameObject = Main.UIManager.UIMailBox.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-265f, 80f, -50f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_56:
                {
                    GameObject gameObject = Main.UIManager.UIMailBox.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-320f, 190f, -50f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_57:
                {
                    GameObject gameObject = Main.UIManager.UIMailBox.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(270f, -25f, -15f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_58:
                {
                    GameObject gameObject = Main.UIManager.UIMailBox.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(150f, 95f, -15f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_59:
                {
                    // Sets the troop lock marker before anything can return, so it is set even
                    // when the troop window is missing.
                    IsBeginStepLockTroop = true;
                    GameObject gameObject = Main.UIManager.UITroop.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    // Switches the troop window to tab 1 before placing the light.
                    Main.UIManager.UITroop.Tab_OnClick(1);
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-260f, 0f, -15f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_60:
                {
                    // Highlights a fixed offset from the equipment window's root.
                    GameObject gameObject = Main.UIManager.UIEquipment.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 80f, -15f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_61:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_61);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_62:
                {
                    this.Light = null;
                    // Enables dragging of the menu list's clip panel before showing the Explore
                    // style.
                    Main.UIManager.UIMenuList.Panel_Clip_Draggable.enabled = true;
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Explore, (ushort)BeginerStepIDType.STEP_62);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_63:
                {
                    // STEP_63 highlights the explore window's gold button and then shows its text.
                    // STEP_64 does the same for the change-map button.
                    GameObject gameObject = Main.UIManager.UIExplore.Btn_GoldT_Delegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(160f, 0f, 0f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);

                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_63);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_64:
                {
                    // Highlights the change-map button, which BeginerUICheck singles out for
                    // STEP_64.
                    GameObject gameObject = Main.UIManager.UIExplore.Btn_ChangeMap_Delegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-73f, 0f, 0f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);

                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_64);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_66:
                {
                    // Highlights the explore button. STEP_66's flag 49 retires STEP_62 to STEP_66
                    // and STEP_72.
                    GameObject gameObject = Main.UIManager.UIExplore.Btn_Explore.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-73f, 0f, 0f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_67:
                {
                    if (Main.UIManager.UIOtherBtnPanel == null)
                    {
                        return;
                    }
                    // Item 3 of the other-button panel is the target. Returns when the panel has
                    // not been created.
                    GameObject gameObject = Main.UIManager.UIOtherBtnPanel.GetItem(3);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-10f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_68:
                {
                    // Finds the panel object tagged 4, the same tag BeginerUICheck lets through
                    // for STEP_68.
                    GameObject gameObject = Main.UIManager.UIOtherBtnPanel.GetObjByTag(4);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-30f, 0f, 0f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                    // Moves every particle system under the light to layer 12 after the light is
                    // created.
                    foreach (ParticleSystem particle in this.Light.UIUnit.gameObject.GetComponentsInChildren<ParticleSystem>())
                    {
                        particle.gameObject.layer = 12;
                    }
                }
                break;
            case BeginerStepIDType.STEP_69:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_69);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // The light sits at (-300, -300, -600) from the defender with ID 101, or at
                    // Vector3.zero if there is none.
                    Vector3 targetPosition = Vector3.zero;
                    foreach (BattleUnit battleUnit in Main.SceneManager.DefancerList.Values)
                    {
                        if (battleUnit.Data.ID == 101)
                        {
                            targetPosition = battleUnit.Position + new Vector3(-300f, -300f, -600f);
                            break;
                        }
                    }
                    this.Light = Main.RenderManager.ShowLightObject(62, 0, targetPosition, targetPosition);
                }
                break;
            case BeginerStepIDType.STEP_70:
                {
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-10f, 0f, -10f));
                    GameObject gameObject = Main.UIManager.UIHint.Btn_L.gameObject;
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_72:
                {
                    // Light is already null after the opening lines of BeginerDo. STEP_72 only
                    // shows its text.
                    this.Light = null;
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_72);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_76:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_76);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_77:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.AntiTroop, (ushort)BeginerStepIDType.STEP_77);
                    // The AntiTroop style takes its pictures from SetAntiTroopPic before the
                    // window is shown.
                    UI_Beginer.SetAntiTroopPic(2, 6, true, true);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    // Resets the battle menu list after the window is shown.
                    Main.UIManager.UIMenuList.ReSetBattleList();
                }
                break;
            case BeginerStepIDType.STEP_78:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_78);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(2, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_79:
                {
                    // Highlights mission object 2. MissionFieldCheck starts this step after
                    // resetting the STEP_80 to STEP_82 markers.
                    GameObject gameObject = Main.UIManager.UIMissionDetail.GetMissionObj(2);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-43f, 35f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_80:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_80);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_81:
                {
                    // The UseSkill style takes its picture from SetSkillPic before the window
                    // opens.
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.UseSkill, (ushort)BeginerStepIDType.STEP_81);
                    UI_Beginer.SetSkillPic();
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Highlights the menu item for the current dragon skill ID in list group 1.
                    // BeginerUICheck uses the same item for STEP_81.
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(GlobalFunction.GetDragonSkillID(), 1);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_82:
                {
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    // Follows the first defender NPC whose table ArmyType is 3. With no such NPC,
                    // no light is shown.
                    foreach (KeyValuePair<int, BattleUnit> keyValuePair in Main.SceneManager.DefancerList)
                    {
                        if (keyValuePair.Value is NPCUnit)
                        {
                            NPCUnit npcUnit = (NPCUnit)keyValuePair.Value;
                            if (npcUnit.TableData.ArmyType != 3)
                            {
                                continue;
                            }
                            // This light tracks the unit's render object instead of sitting at a
                            // fixed point, so it moves with the unit.
                            this.Light = Main.RenderManager.ShowLightObject_FllowUnit(62, 0, npcUnit.RCObject);
                            break;
                        }
                    }
                }
                break;
            case BeginerStepIDType.STEP_83:
                {
                    // Highlights mission object 3. MissionFieldCheck starts this while STEP_103 is
                    // due.
                    GameObject gameObject = Main.UIManager.UIMissionDetail.GetMissionObj(3);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-43f, 35f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_84:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_84);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_85:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_85);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Menu item (17, 4), which BeginerUICheck also singles out for STEP_85.
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(17, 4);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_86:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_86);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_87:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_87);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_88:
                {
                    // Highlights mission object 4 with light 81, 43 units to its right.
                    GameObject gameObject = Main.UIManager.UIMissionDetail.GetMissionObj(4);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(43f, 35f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_89:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_89);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_90:
                {
                    // The AntiTroop style again, with pictures set before the window opens.
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.AntiTroop, (ushort)BeginerStepIDType.STEP_90);
                    UI_Beginer.SetAntiTroopPic(27, 110, true, false);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_91:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_91);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    // Highlights menu item (27, 0).
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(27, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_92:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_92);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_93:
                {
                    // Highlights mission object 5, placed the same way as STEP_88.
                    GameObject gameObject = Main.UIManager.UIMissionDetail.GetMissionObj(5);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(43f, 35f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_94:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_94);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_95:
                {
                    // MessageBox2 style. Finishing this step sets flag 237, which many later steps
                    // require.
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.MessageBox2, (ushort)BeginerStepIDType.STEP_95);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_96:
                {
                    // Finishing this step sets flag 235.
                    GameObject gameObject = Main.UIManager.UIMissionDetail.Btn_Back.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(20f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_97:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_97);
                    // Sets the Info style but opens only the menu list, not the beginner window.
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MENU_LIST, true);
                    Main.UIManager.UIMenuList.DoMove();

                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(5, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_98:
                {
                    // Highlights the task window's battle record tab. Returns when the task window
                    // has not been created.
                    if (Main.UIManager.UITask == null)
                    {
                        return;
                    }
                    GameObject gameObject = Main.UIManager.UITask.Tab2_BattleRecordDelegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_106:
                {
                    // MissionFieldCheck starts this after resetting the STEP_74 to STEP_78
                    // markers. It highlights mission object 1.
                    GameObject gameObject = Main.UIManager.UIMissionDetail.GetMissionObj(1);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-43f, 35f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_109:
                {
                    // Opens the mailbox on tab 4. MainSceneCheck starts this while STEP_97 is due
                    // and flag 238 is unset.
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAILBOX, true);
                    Main.UIManager.UIMailBox.Tab_OnClick(4);
                }
                break;
            case BeginerStepIDType.STEP_110:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.MessageBox2, (ushort)BeginerStepIDType.STEP_110);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_111:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_111);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    // Marks talk 84 as shown.
                    IsShowTalk84 = true;
                    // Turns off the selected building's highlight before the selection is cleared,
                    // so the building does not stay highlighted.
                    if (Main.MainSceneManager.SelectBuilding != null)
                    {
                        Main.MainSceneManager.SelectBuilding.isHightLight = false;
                    }
                    Main.UIManager.CloseGameUI((int)UI_NUM.UI_HINT);
                    Main.MainSceneManager.SelectBuilding = null;
                    // Closes the hint, technology, dragon skill, general detail and rank windows
                    // before looking up menu item (12, 0).
                    Main.UIManager.CloseGameUI((int)UI_NUM.UI_TECHNOLOGY);
                    Main.UIManager.CloseGameUI((int)UI_NUM.UI_DSKILL);
                    Main.UIManager.CloseGameUI((int)UI_NUM.UI_GENERAL_DETAIL);
                    Main.UIManager.CloseGameUI((int)UI_NUM.UI_RANK);
                    if (Main.UIManager.UIMenuList == null)
                    {
                        return;
                    }
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(12, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_112:
                {
                    if (Main.UIManager.UIOtherBtnPanel == null)
                    {
                        return;
                    }
                    GameObject gameObject = Main.UIManager.UIOtherBtnPanel.GetItem(13);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_113:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_113);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    if (Main.UIManager.UIGeneral == null)
                    {
                        return;
                    }
                    // Sorts the bag so that SortGeneralS[0] is the general to highlight.
                    // BeginerUICheck uses the same index for STEP_113 and STEP_118.
                    Main.SaveData.GeneralBag.Sort(true);
                    if (Main.SaveData.GeneralBag.SortGeneralS[0].HasGeneral == false)
                    {
                        return;
                    }
                    GameObject gameObject = Main.UIManager.UIGeneral.GetGeneralsContent(GlobalFunction.Int_To_Ushort(Main.SaveData.GeneralBag.SortGeneralS[0].ServerIndex)).root;

                    if (gameObject == null)
                    {
                        return;
                    }
                    // Starts the SetMount0 coroutine before placing the light.
                    Main.MainCoroutine(Main.UIManager.UIGeneral.SetMount0());
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-20f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_114:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_114);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    if (Main.UIManager.UIGeneral == null)
                    {
                        return;
                    }
                    // Sets IsShowTalk86, which STEP_115's check requires, only after confirming
                    // the general window exists.
                    IsShowTalk86 = true;
                    GameObject gameObject = Main.UIManager.UIGeneral.Btn_GeneralInfo_RightDelegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -20f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_115:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_115);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    // Clears IsShowTalk86, so STEP_115 is not due again until STEP_114 runs.
                    // Highlights leader content 1.
                    IsShowTalk86 = false;
                    GameObject gameObject = Main.UIManager.UIGeneral.GetGeneralLeaderContent(1).root;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(30f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_116:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_116);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    // Started by BeginerFinish(STEP_115). Sets talk marker 88 and highlights the
                    // general window's back button.
                    IsShowTalk88 = true;
                    if (Main.UIManager.UIGeneral == null)
                    {
                        return;
                    }
                    GameObject gameObject = Main.UIManager.UIGeneral.BackButtonDelegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(35f, 0f, -15f));
                    this.Light = Main.RenderManager.ShowUILightObject(81, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_117:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_117);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_118:
                {
                    if (Main.UIManager.UIGeneral == null)
                    {
                        return;
                    }
                    // Uses the current order of SortGeneralS without sorting again, so
                    // SortGeneralS[0] is whatever the last sort left first.
                    if (Main.SaveData.GeneralBag.SortGeneralS[0].HasGeneral == false)
                    {
                        return;
                    }
                    GameObject gameObject = Main.UIManager.UIGeneral.GetGeneralsContent(GlobalFunction.Int_To_Ushort(Main.SaveData.GeneralBag.SortGeneralS[0].ServerIndex)).root;

                    if (gameObject == null)
                    {
                        return;
                    }
                    // Scrolls the general panel back to its start before lighting the first entry.
                    Main.UIManager.UIGeneral.GeneralPanel_Draggable.SetDragAmount(0,0,false);
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-20f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_119:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_119);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_121:
                {
                    if (Main.UIManager.UIGeneral == null)
                    {
                        return;
                    }
                    // STEP_121 highlights the first mixture material slot, STEP_123 the sell OK
                    // button and STEP_124 the mixture confirm button.
                    GameObject gameObject = Main.UIManager.UIGeneral.Btn_Mixture_Material1Delegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-20f, 0f, -20f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_122:
                {
                    if (Main.UIManager.UIGeneralCommon == null)
                    {
                        return;
                    }
                    // Highlights the first choose-content entry of the common general window, as
                    // STEP_134 does.
                    GameObject gameObject = Main.UIManager.UIGeneralCommon.GetFirstChooseContent().root;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-80f, 0f, -20f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_123:
                {
                    if (Main.UIManager.UIGeneralCommon == null)
                    {
                        return;
                    }
                    // The sell OK button of the common general window.
                    GameObject gameObject = Main.UIManager.UIGeneralCommon.Btn_Sell_OkDelegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-20f, 0f, -20f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_124:
                {
                    if (Main.UIManager.UIGeneral == null)
                    {
                        return;
                    }
                    // Finishing STEP_124 clears the lock and sets flag 270.
                    GameObject gameObject = Main.UIManager.UIGeneral.Btn_Mixture_RDelegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-20f, 0f, -20f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_125:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_125);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);

                    if (Main.UIManager.UIMenuList == null)
                    {
                        return;
                    }
                    // Highlights the menu list's legend button.
                    GameObject gameObject = Main.UIManager.UIMenuList.IBTN_Legend_Delegate.gameObject;
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_126:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_126);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    // Besides the window, STEP_126 only marks talk 92 as shown.
                    IsShowTalk92 = true;

                }
                break;
            case BeginerStepIDType.STEP_127:
                {
                    // Sorts the bag before searching it, so the search starts from the sorted
                    // first general.
                    Main.SaveData.GeneralBag.Sort(true);
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_127);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    GameObject gameObject = null;
                    bool Founded = false;
                    // Walks the sorted generals in order and highlights the first one whose menu
                    // list item in group 3 exists. If none has an item, no light is shown.
                    for (int SortIndex = 0; SortIndex < Main.SaveData.GeneralBag.SortGeneralS.Count && Founded == false; SortIndex++)
                    {
                        RDBGeneralSpace Item = Main.SaveData.GeneralBag.SortGeneralS[SortIndex];
                        gameObject = Main.UIManager.UIMenuList.GetItem(Item.ServerIndex, 3);
                        if (gameObject != null)
                        {
                            Founded = true;
                        }
                    }
                    if (Founded == false)
                    {
                        return;
                    }
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_128:
            case BeginerStepIDType.STEP_129:
            case BeginerStepIDType.STEP_130:
            case BeginerStepIDType.STEP_131:
            case BeginerStepIDType.STEP_132:
                {
                    // Passes Step itself, so one case serves five Info dialogs.
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_133:
                {
                    if (Main.UIManager.UIGeneral == null)
                    {
                        return;
                    }
                    // Highlights the first general skill entry, 180 units to its left.
                    GameObject gameObject = Main.UIManager.UIGeneral.GetFirstGeneralSkillContent().root;	
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-180f, 0f, -20f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);

                }
                break;
            case BeginerStepIDType.STEP_134:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_134);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    if (Main.UIManager.UIGeneralCommon == null)
                    {
                        return;
                    }
                    // Same target as STEP_122, the first choose-content entry.
                    GameObject gameObject = Main.UIManager.UIGeneralCommon.GetFirstChooseContent().root;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-80f, 0f, -20f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_136:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_136);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_137:
                {
                    if (Main.UIManager.UIGeneralCommon == null)
                    {
                        return;
                    }
                    // The true argument is also passed in BeginerUICheck, so both refer to the
                    // same skill entry.
                    GameObject gameObject = Main.UIManager.UIGeneralCommon.GetFirstSkillContent(true).root;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-20f, 0f, -20f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_138:
                {
                    if (Main.UIManager.UIGeneralCommon == null)
                    {
                        return;
                    }
                    // The skill OK button. BeginerUICheck compares it by object identity for
                    // STEP_138.
                    GameObject gameObject = Main.UIManager.UIGeneralCommon.Btn_Skill_OkDelegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-20f, 0f, -20f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            case BeginerStepIDType.STEP_139:
                {
                    if (Main.UIManager.UIMessageBox == null)
                    {
                        return;
                    }
                    GameObject gameObject = Main.UIManager.UIMessageBox.BtnAskOkDelegate.gameObject;
                    if (gameObject == null)
                    {
                        return;
                    }
                    // Anchors the light to the OK button's parent at a large fixed offset.
                    GameObject parent = gameObject.transform.parent.gameObject;
                    if (parent == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-196, -324f, -20f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, parent, parent.transform.position + targetPosition, parent.transform.position + targetPosition, 0);
                    // Moves the light's particles to the button's layer. NGUITools.SetLayer
                    // applies the layer to all children too.
                    NGUITools.SetLayer(this.Light.ParticleObj, gameObject.layer);
                }
                break;
            case BeginerStepIDType.STEP_140:
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, (ushort)BeginerStepIDType.STEP_140);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                }
                break;
            case BeginerStepIDType.STEP_141:
                {
                    // Resets the main menu list, then highlights item (1, 0).
                    Main.UIManager.UIMenuList.ReSetMainList();
                    GameObject gameObject = Main.UIManager.UIMenuList.GetItem(1, 0);
                    if (gameObject == null)
                    {
                        return;
                    }
                    Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(-50f, 0f, -10f));
                    this.Light = Main.RenderManager.ShowUILightObject(61, 0, gameObject, gameObject.transform.position + targetPosition, gameObject.transform.position + targetPosition, 0);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Places the scene light with ID 62 at Pos, with the start and end points equal. It replaces
    /// any current Light.
    /// </summary>
    public void ShowSceneBeginerLight(Vector3 Pos)
    {
        this.Light = Main.RenderManager.ShowLightObject(62, 0, Pos, Pos);
    }

    /// <summary>
    /// Returns true when building UnitID has a table entry and its serial has a level-up record. If
    /// several buildings share the ID, the last one in BuildS is used. If none matches, the freshly
    /// constructed RDBBuild is looked up instead.
    /// </summary>
    private bool CheckBuildUpgrading(int UnitID)
    {
        RDBBuild RDBB = new RDBBuild();
        // Later matches overwrite earlier ones, so the scan does not stop at the first hit.
        for (int i = 0; i < Main.SaveData.Map.BuildS.Length; i++)
        {
            if (Main.SaveData.Map.BuildS[i].ID == UnitID)
            {
                RDBB = Main.SaveData.Map.BuildS[i];
            }
        }
        // A table entry with ID 0 counts as missing, so the building is reported as not upgrading.
        if (Main.TableManager.GetDataInfo(RDBB.ID).ID == 0)
        {
            return false;
        }
        // A negative index from Find_BuildLvUpInfoS means the serial has no level-up record.
        if (Main.SaveData.Find_BuildLvUpInfoS(RDBB.Serial) < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Plays a light on the beginner window and sound 13 for STEP_18.
    /// </summary>
    private void PlayStep18Light()
    {
        Vector3 targetPosition = GlobalFunction.WorldLocalPostion_To_CameraLocalPostion(new Vector3(0f, 0f, -1f));
        GameObject UnitId = Main.UIManager.UIBeginer.gameObject;
        // The returned light is not stored in Light or Light2, so the property setters never
        // destroy it.
        Main.RenderManager.ShowUILightObject(63, 1, UnitId, UnitId.transform.position + targetPosition, UnitId.transform.position + targetPosition, 0);
        Main.SoundManager.PlaySound(13);
    }

    /// <summary>
    /// Ends Step. It closes the beginner window and destroys the primary light, then runs
    /// step-specific side effects: mostly setting an infinity flag locally and sending it with
    /// SendMsg_009_004. It then records the step's pass flag through BeginerSet or, for build
    /// steps, through BeginnerBuildFinish. STEP_42 with a single false argument and STEP_115 return
    /// before recording. Light2 is left alone.
    /// </summary>
    public void BeginerFinish(ushort Step, params object[] paramS)
    {
        // Closing first means any step started from inside a finish, such as STEP_116, can reopen
        // the window.
        Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
        this.Light = null;
        switch ((BeginerStepIDType)Step)
        {
            case BeginerStepIDType.STEP_42:
                // Only the call shape of one argument equal to false takes this path, and
                // paramS[0] must be a boxed bool. UIBeginerClickFinish makes exactly this call.
                if (paramS.Length == 1 && !(bool)paramS[0])
                {
                    this._IsBeginStep42CanSetFlag = true;
                    return;
                }
                break;
            case BeginerStepIDType.STEP_48:
                {
                    // Stops the color tween and restores the invitation code color.
                    TweenColor tweenColor = Main.UIManager.UIMailBox.AllianceInvitationCode.GetComponent<TweenColor>();
                    tweenColor.enabled = false;
                    Main.UIManager.UIMailBox.AllianceInvitationCode.color = UI_MailBox.InviteCodeColor;
                    // One-shot tweens whose from and to are equal fix the sizes at 26 and 180 ×
                    // 30, replacing the ping-pong tweens set by BeginerDo(STEP_48).
                    GlobalFunction.SetTweenScale(Main.UIManager.UIMailBox.AllianceInvitationCode.gameObject, UITweener.Style.Once, UITweener.Method.EaseIn, 1f, new Vector3(26, 26), new Vector3(26, 26));
                    GlobalFunction.SetTweenScale(Main.UIManager.UIMailBox.AllianceInvitationCodeBG.gameObject, UITweener.Style.Once, UITweener.Method.EaseIn, 1f, new Vector3(180, 30), new Vector3(180, 30));
                }
                break;
            case BeginerStepIDType.STEP_59:
                IsBeginStepLockTroop = false;
                break;
            case BeginerStepIDType.STEP_107:
                // Each infinity flag is set in local save data first and then sent. BeginerCheck
                // reads the local copy, so the step stops being due immediately, before any server
                // reply.
                Main.SaveData.FlagS.SetFlag_Infinity(262, true);
                Main.NetManage.SendMsg_009_004(262);
                break;
            case BeginerStepIDType.STEP_108:
                Main.SaveData.FlagS.SetFlag_Infinity(239, true);
                Main.NetManage.SendMsg_009_004(239);
                break;
            // Session-only completion. No pass flag is recorded for steps 74 to 94, so they can
            // run again after a restart.
            case BeginerStepIDType.STEP_74:
                this._IsBeginStep74Finish = true;
                break;
            case BeginerStepIDType.STEP_75:
                this._IsBeginStep75Finish = true;
                break;
            case BeginerStepIDType.STEP_76:
                this._IsBeginStep76Finish = true;
                break;
            case BeginerStepIDType.STEP_77:
                this._IsBeginStep77Finish = true;
                break;
            case BeginerStepIDType.STEP_78:
                this._IsBeginStep78Finish = true;
                break;
            case BeginerStepIDType.STEP_101:
                Main.SaveData.FlagS.SetFlag_Infinity(147, true);
                Main.NetManage.SendMsg_009_004(147);
                break;
            // STEP_79 and STEP_83 record nothing here. They stay due until finishing STEP_102 or
            // STEP_103 sets flag 148 or 149.
            case BeginerStepIDType.STEP_79:
                break;
            case BeginerStepIDType.STEP_80:
                this._IsBeginStep80Finish = true;
                break;
            case BeginerStepIDType.STEP_81:
                this._IsBeginStep81Finish = true;
                break;
            case BeginerStepIDType.STEP_82:
                this._IsBeginStep82Finish = true;
                break;
            case BeginerStepIDType.STEP_102:
                Main.SaveData.FlagS.SetFlag_Infinity(148, true);
                Main.NetManage.SendMsg_009_004(148);
                break;
            case BeginerStepIDType.STEP_83:
                break;
            case BeginerStepIDType.STEP_84:
                this._IsBeginStep84Finish = true;
                break;
            case BeginerStepIDType.STEP_85:
                this._IsBeginStep85Finish = true;
                break;
            case BeginerStepIDType.STEP_86:
                this._IsBeginStep86Finish = true;
                break;
            case BeginerStepIDType.STEP_89:
                this._IsBeginStep89Finish = true;
                break;
            case BeginerStepIDType.STEP_90:
                this._IsBeginStep90Finish = true;
                break;
            case BeginerStepIDType.STEP_91:
                this._IsBeginStep91Finish = true;
                break;
            case BeginerStepIDType.STEP_103:
                Main.SaveData.FlagS.SetFlag_Infinity(149, true);
                Main.NetManage.SendMsg_009_004(149);
                break;
            case BeginerStepIDType.STEP_87:
                this._IsBeginStep87Finish = true;
                break;
            case BeginerStepIDType.STEP_110:
                // Closes the mailbox if it is open (STEP_109 opens it), then sets flag 238. Flag
                // 238 also gates the revenge prompt in MainSceneCheck.
                if (Main.UIManager.UIMailBox.Opened)
                {
                    Main.UIManager.CloseGameUI((int)UI_NUM.UI_MAILBOX);
                }
                // Flag 238 retires STEP_110 and stops MainSceneCheck from starting STEP_109 again.
                Main.SaveData.FlagS.SetFlag_Infinity(238, true);
                Main.NetManage.SendMsg_009_004(238);
                break;
            case BeginerStepIDType.STEP_104:
                Main.SaveData.FlagS.SetFlag_Infinity(150, true);
                Main.NetManage.SendMsg_009_004(150);
                break;
            case BeginerStepIDType.STEP_92:
                this._IsBeginStep92Finish = true;
                break;
            case BeginerStepIDType.STEP_105:
                Main.SaveData.FlagS.SetFlag_Infinity(151, true);
                Main.NetManage.SendMsg_009_004(151);
                break;
            case BeginerStepIDType.STEP_94:
                this._IsBeginStep94Finish = true;
                break;
            case BeginerStepIDType.STEP_95:
                Main.SaveData.FlagS.SetFlag_Infinity(237, true);
                Main.NetManage.SendMsg_009_004(237);
                break;
            case BeginerStepIDType.STEP_96:
                Main.SaveData.FlagS.SetFlag_Infinity(235, true);
                Main.NetManage.SendMsg_009_004(235);
                break;
            // STEP_38 and STEP_97 both set flag 146, which IsFinishBeginer also treats as the end
            // of the tutorial, and have the mail shop check again whether it can open.
            case BeginerStepIDType.STEP_38:
            case BeginerStepIDType.STEP_97:
                Main.SaveData.FlagS.SetFlag_Infinity(146, true);
                Main.NetManage.SendMsg_009_004(146);
                Main.UIManager.UIMailShop.OpenCheck();
                break;
            case BeginerStepIDType.STEP_98:
                Main.SaveData.FlagS.SetFlag_Infinity(152, true);
                Main.NetManage.SendMsg_009_004(152);
                {
                    // Reports completion to the Facebook SDK as the standard tutorial completion
                    // event. The value to sum is the number of seconds since app start, not a
                    // count.
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters["fb_description"] = "Finish beginer tutorial";
                    parameters["fb_content_type"] = "finish";
                    parameters["Beginer Step"] = (ushort)BeginerStepIDType.STEP_98;
                    parameters["Beginer Flag"] = 152;
                    FB.AppEvents.LogEvent(
                        "fb_mobile_tutorial_completion",
                        Time.realtimeSinceStartup, //valueToSum
                        parameters
                        );
                }
                
                break;
            case BeginerStepIDType.STEP_99:
                // The skip path. It sets flag 153 and the session boolean, and lets the mail shop
                // and chat check again whether they can open. It then sends the flag, marks most
                // early pass flags through SkipSetFlags and logs a skip event.
                Main.SaveData.FlagS.SetFlag_Infinity(153, true);
                this._IsBeginStep99Finish = true;
                if (Main.UIManager.UIMailShop != null)
                {
                    Main.UIManager.UIMailShop.OpenCheck();
                }
                if (Main.UIManager.UIChat != null)
                {
                    Main.UIManager.UIChat.OpenCheck();
                }
                Main.NetManage.SendMsg_009_004(153);
                // SkipSetFlags runs after flag 153 is sent and itself ends with SendMsg_009_003.
                this.SkipSetFlags();
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters["fb_description"] = "Skip beginer tutorial";
                    parameters["fb_content_type"] = "skip";
                    parameters["Beginer Step"] = (ushort)BeginerStepIDType.STEP_99;
                    parameters["Beginer Flag"] = 153;
                    FB.AppEvents.LogEvent(
                        "fb_mobile_tutorial_completion",
                        Time.realtimeSinceStartup, //valueToSum
                        parameters
                        );
                }
                break;
            case BeginerStepIDType.STEP_115:
                // Chains into STEP_116 and returns, so STEP_115 records nothing. STEP_116 shows
                // the beginner window again after the close above.
                BeginerDo((ushort)BeginerStepIDType.STEP_116);
                return;
            case BeginerStepIDType.STEP_114:
                // Flag 268 retires STEP_111 to STEP_114 and makes STEP_115 and STEP_141 reachable.
                Main.SaveData.FlagS.SetFlag_Infinity(268, true);
                Main.NetManage.SendMsg_009_004(268);
                break;
            case BeginerStepIDType.STEP_119:
                {
                    // Removes any earlier temporary general before adding a new one, so at most
                    // one is held.
                    if(_TempGeneralIdx != 0)
                    {
                        Main.SaveData.GeneralBag.DecGeneral(1, new ushort[] { this._TempGeneralIdx });
                    }
                    // Adds general 30194 with 1 in the third argument, the position STEP_132 fills
                    // with a level from parameter row 76. It remembers the new bag index so
                    // GameReStart or the next replacement can remove it.
                    _TempGeneralIdx = GlobalFunction.Int_To_Ushort(Main.SaveData.GeneralBag.AddGeneral((ushort)30194,0,1,0));
                    if(Main.UIManager.UIGeneral != null)
                    {
                        Main.UIManager.UIGeneral.UpdateContent();
                    }
                }
                break;
            case BeginerStepIDType.STEP_124:
                // Assigning IsLock clears the lock and current step before flag 270 is recorded.
                // STEP_130 and STEP_139 do the same for flags 274 and 276.
                this.IsLock = false;
                Main.SaveData.FlagS.SetFlag_Infinity(270, true);
                Main.NetManage.SendMsg_009_004(270);
                break;
            case BeginerStepIDType.STEP_126:
                Main.SaveData.FlagS.SetFlag_Infinity(271, true);
                Main.NetManage.SendMsg_009_004(271);
                break;
            case BeginerStepIDType.STEP_127:
                Main.SaveData.FlagS.SetFlag_Infinity(272, true);
                Main.NetManage.SendMsg_009_004(272);
                break;
            case BeginerStepIDType.STEP_128:
                Main.SaveData.FlagS.SetFlag_Infinity(273, true);
                Main.NetManage.SendMsg_009_004(273);
                break;
            case BeginerStepIDType.STEP_130:
                this.IsLock = false;
                Main.SaveData.FlagS.SetFlag_Infinity(274, true);
                Main.NetManage.SendMsg_009_004(274);
                break;
            case BeginerStepIDType.STEP_132:
                {
                    // Like STEP_119, this first removes any earlier temporary general.
                    if (_TempGeneralIdx != 0)
                    {
                        Main.SaveData.GeneralBag.DecGeneral(1, new ushort[] { this._TempGeneralIdx });
                    }
                    // The temporary general's level comes from N2 of parameter row 76, narrowed to
                    // a byte by Int_To_Byte.
                    byte generalLv = GlobalFunction.Int_To_Byte(Main.TableManager.GetParm(76).N2);
                    _TempGeneralIdx = GlobalFunction.Int_To_Ushort(Main.SaveData.GeneralBag.AddGeneral((ushort)30101, 0, generalLv, (ushort)0));
                    RDBGeneralSpace general = Main.SaveData.GetGeneral(_TempGeneralIdx);
                    // Fills the first skill slot with the skill its table entry learns, so the
                    // skill steps that follow have a skill to show.
                    general.SkillS[0] = general.ReadTable().LearnSkillID;
                    if (Main.UIManager.UIGeneral != null)
                    {
                        Main.UIManager.UIGeneral.UpdateContent();
                    }
                }
                break;
            case BeginerStepIDType.STEP_139:
                {
                    this.IsLock = false;
                    Main.SaveData.FlagS.SetFlag_Infinity(276, true);
                    Main.NetManage.SendMsg_009_004(276);
                }
                break;
            case BeginerStepIDType.STEP_141:
                {
                    Main.SaveData.FlagS.SetFlag_Infinity(351, true);
                    Main.NetManage.SendMsg_009_004(351);
                }
                break;
            default:
                break;
        }
        // Second pass, which records pass flags. Listed steps go through BeginerSet; build steps
        // go through BeginnerBuildFinish.
        switch ((BeginerStepIDType)Step)
        {
            case BeginerStepIDType.STEP_1:
            case BeginerStepIDType.STEP_2:
            case BeginerStepIDType.STEP_3:
            case BeginerStepIDType.STEP_6:
            case BeginerStepIDType.STEP_9:
            case BeginerStepIDType.STEP_10:
            case BeginerStepIDType.STEP_13:
            case BeginerStepIDType.STEP_16:
            case BeginerStepIDType.STEP_17:
            case BeginerStepIDType.STEP_18:
            case BeginerStepIDType.STEP_19:
            case BeginerStepIDType.STEP_29:
            case BeginerStepIDType.STEP_30:
            case BeginerStepIDType.STEP_31:
            case BeginerStepIDType.STEP_32:
            case BeginerStepIDType.STEP_33:
            case BeginerStepIDType.STEP_35:
            case BeginerStepIDType.STEP_37:
            case BeginerStepIDType.STEP_38:
            case BeginerStepIDType.STEP_39:
            case BeginerStepIDType.STEP_40:
            case BeginerStepIDType.STEP_42:
            case BeginerStepIDType.STEP_43:
            case BeginerStepIDType.STEP_44:
            case BeginerStepIDType.STEP_45:
            case BeginerStepIDType.STEP_47:
            case BeginerStepIDType.STEP_48:
            case BeginerStepIDType.STEP_49:
            case BeginerStepIDType.STEP_50:
            case BeginerStepIDType.STEP_51:
            case BeginerStepIDType.STEP_52:
            case BeginerStepIDType.STEP_53:
            case BeginerStepIDType.STEP_54:
            case BeginerStepIDType.STEP_55:
            case BeginerStepIDType.STEP_56:
            case BeginerStepIDType.STEP_57:
            case BeginerStepIDType.STEP_58:
            case BeginerStepIDType.STEP_59:
            case BeginerStepIDType.STEP_60:
            case BeginerStepIDType.STEP_61:
            case BeginerStepIDType.STEP_62:
            case BeginerStepIDType.STEP_63:
            case BeginerStepIDType.STEP_64:
            case BeginerStepIDType.STEP_65:
            case BeginerStepIDType.STEP_66:
            case BeginerStepIDType.STEP_71:
            case BeginerStepIDType.STEP_72:
                // BeginerSet checks BeginerCheck again, so a step that is no longer due, or that
                // has no case there, is not recorded.
                this.BeginerSet(Step, paramS);
                {
                    RNet_BeginerMark SendMsgArg;
                    SendMsgArg.BeginerMark = Main.SaveData.Beginer.MarkS;
                    // A flag of 0 means the step has nothing persisted, and the collector, server
                    // message and Facebook log are all skipped.
                    ushort flag = this.GetStepFlagID(Step);
                    if (flag != 0)
                    {
                        // The flag is added to the loading screen's collector only once, because
                        // Dictionary.Add throws on a repeated key.
                        if(!Main.UIManager.UILoading.BeginerFlagCollector.ContainsKey(flag))
                        {
                            Main.UIManager.UILoading.BeginerFlagCollector.Add(flag, true);
                        }
                        // Flags 1, 9 and 49 also send SendMsg_009_003.
                        if(ImportantB_FlagList.Contains(flag))
                        {
                            Main.NetManage.SendMsg_009_003();
                        }
                        LogToFacebook(Step, flag);
                    }
                    // Written for every step in this group, including those whose flag is 0.
                    Main.NetManage.AddDebugLogPublic(string.Format("[Info] Beginer Set ID {0}", Step));
                }
                break;
            case BeginerStepIDType.STEP_22:
            case BeginerStepIDType.STEP_23:
            case BeginerStepIDType.STEP_24:
            case BeginerStepIDType.STEP_25:
            case BeginerStepIDType.STEP_26:
            case BeginerStepIDType.STEP_27:
            case BeginerStepIDType.STEP_36:
            case BeginerStepIDType.STEP_41:
                // Build steps go through BeginnerBuildFinish, which also clears the lock.
                this.BeginnerBuildFinish(Step);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sends the tutorial completion event for one recorded step, carrying its step and pass flag
    /// IDs. As in the other calls, the value to sum is the seconds since app start.
    /// </summary>
    private void LogToFacebook(ushort StepId, ushort FlagId)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["fb_description"] = "Beginer Step Finish";
        parameters["fb_content_type"] = "Normal";
        parameters["Beginer Step"] = StepId;
        parameters["Beginer Flag"] = FlagId;
        FB.AppEvents.LogEvent(
            "fb_mobile_tutorial_completion",
            Time.realtimeSinceStartup, //valueToSum
            parameters
            );
    }

    /// <summary>
    /// Marks pass flags 1 to 50 as passed, except those equal to the numeric values of the twenty
    /// listed steps, then sends SendMsg_009_003. When the loading screen's collector exists it is
    /// reused: its earlier contents are discarded and replaced by this set. Otherwise a local
    /// dictionary is used.
    /// </summary>
    public void SkipSetFlags()
    {
        Dictionary<ushort, bool> Temp;
        // Both the UILoading window and its collector must be non-null to share the collector.
        if (Main.UIManager.UILoading != null && Main.UIManager.UILoading.BeginerFlagCollector != null)
        {
            Temp = Main.UIManager.UILoading.BeginerFlagCollector; 
        }
        else
        {
            Temp = new Dictionary<ushort, bool>();
        }
        // Clear comes first because Add below throws on any key already present.
        Temp.Clear();
        // There are twenty comparisons, so at most 20 of the 50 indices are skipped and at least
        // 30 are marked.
        for (ushort STEP_INDEX = 1; STEP_INDEX <= 50; STEP_INDEX += 1)
        {
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_1)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_17)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_18)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_30)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_31)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_33)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_35)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_36)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_37)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_38)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_40)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_41)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_42)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_43)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_44)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_45)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_46)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_47)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_48)
            {
                continue;
            }
            if (STEP_INDEX == (int)BeginerStepIDType.STEP_49)
            {
                continue;
            }
            Temp.Add(STEP_INDEX, true);
        }

        // SetPass takes the loop values as pass flag IDs.
        foreach (KeyValuePair<ushort, bool> GetKeyValue in Temp)
        {
            Main.SaveData.Beginer.SetPass(GetKeyValue.Key);
        }
        // Sent once after all flags are set, rather than once per flag.
        Main.NetManage.SendMsg_009_003();
    }
    
    /// <summary>
    /// Maps Step to its pass flag and reads that flag. Steps without a flag map to 0, and the
    /// result then depends on Pass(0).
    /// </summary>
    public bool CheckStepFinish(ushort Step)
    {
        ushort flagId = this.GetStepFlagID(Step);
        return Main.SaveData.Beginer.Pass(flagId);
    }

    /// <summary>
    /// Returns whether Step is next in the build chain. STEP_25, STEP_26, STEP_41 and STEP_27 are
    /// next when every earlier chain step is finished and they are not, in the order 22, 23, 24,
    /// 25, 26, 36, 41, 27. STEP_24 is next when STEP_22 is finished and STEP_23 is not. Every other
    /// step returns false.
    /// </summary>
    public bool CheckStepTurn(ushort Step)
    {
        switch ((BeginerStepIDType)Step)
        {
            // The test for STEP_24 looks only at STEP_22 and STEP_23 and never at STEP_24's own
            // flag.
            case BeginerStepIDType.STEP_24:
                if (CheckStepFinish((ushort)BeginerStepIDType.STEP_22) && !CheckStepFinish((ushort)BeginerStepIDType.STEP_23))
                {
                    return true;
                }
                break;
            case BeginerStepIDType.STEP_25:
                if (CheckStepFinish((ushort)BeginerStepIDType.STEP_22) && 
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_23) && 
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_24) && !CheckStepFinish(Step))
                {
                    return true;
                }
                break;
            case BeginerStepIDType.STEP_26:
                if (CheckStepFinish((ushort)BeginerStepIDType.STEP_22) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_23) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_24) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_25) && !CheckStepFinish(Step))
                {
                    return true;
                }
                break;
            case BeginerStepIDType.STEP_41:
                if (CheckStepFinish((ushort)BeginerStepIDType.STEP_22) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_23) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_24) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_25) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_26) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_36) && !CheckStepFinish(Step))
                {
                    return true;
                }
                break;
            case BeginerStepIDType.STEP_27:
                if (CheckStepFinish((ushort)BeginerStepIDType.STEP_22) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_23) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_24) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_25) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_26) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_36) &&
                    CheckStepFinish((ushort)BeginerStepIDType.STEP_41) && !CheckStepFinish(Step))
                {
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Maps a step to the pass flag stored in save data. Flag numbers do not follow step numbers:
    /// STEP_6 maps to 4, STEP_19 to 21 and STEP_51 to 48. A result of 0 means no flag, which
    /// BeginerSet and BeginerFinish treat as nothing to record.
    /// </summary>
    public ushort GetStepFlagID(ushort Step)
    {
        switch ((BeginerStepIDType)Step)
        {
            case BeginerStepIDType.STEP_1:
                return (ushort)1;
            case BeginerStepIDType.STEP_2:
                return (ushort)2;
            case BeginerStepIDType.STEP_3:
                return (ushort)3;
            // STEP_4 and STEP_5 have no flag of their own; STEP_6's flag 4 retires all three.
            case BeginerStepIDType.STEP_6:
                return (ushort)4;
            case BeginerStepIDType.STEP_9:
                return (ushort)5;
            case BeginerStepIDType.STEP_10:
                return (ushort)6;
            case BeginerStepIDType.STEP_13:
                return (ushort)7;
            case BeginerStepIDType.STEP_16:
                return (ushort)8;
            case BeginerStepIDType.STEP_17:
                    return (ushort)9;
            case BeginerStepIDType.STEP_18:
                    return (ushort)10;
            case BeginerStepIDType.STEP_19:
                return (ushort)21;
            case BeginerStepIDType.STEP_22:
                    return (ushort)11;
            case BeginerStepIDType.STEP_23:
                return (ushort)13;
            case BeginerStepIDType.STEP_24:
                    return (ushort)13;
            case BeginerStepIDType.STEP_25:
                    return (ushort)14;
            case BeginerStepIDType.STEP_26:
                    return (ushort)15;
            case BeginerStepIDType.STEP_27:
                    return (ushort)16;
            case BeginerStepIDType.STEP_29:
                    return (ushort)17;
            case BeginerStepIDType.STEP_30:
                    return (ushort)18;
            case BeginerStepIDType.STEP_31:
                    return (ushort)19;
            case BeginerStepIDType.STEP_32:
                return (ushort)20;
            case BeginerStepIDType.STEP_35:
                    return (ushort)23;
            case BeginerStepIDType.STEP_36:
                    return (ushort)24;
            case BeginerStepIDType.STEP_37:
                    return (ushort)25;
            case BeginerStepIDType.STEP_38:
                    return (ushort)26;
            case BeginerStepIDType.STEP_39:
                    return (ushort)27;
            case BeginerStepIDType.STEP_40:
                    return (ushort)28;
            case BeginerStepIDType.STEP_41:
                    return (ushort)29;
            case BeginerStepIDType.STEP_42:
                return (ushort)32;
            case BeginerStepIDType.STEP_43:
                    return (ushort)30;
            case BeginerStepIDType.STEP_44:
                return (ushort)31;
            case BeginerStepIDType.STEP_45:
                return (ushort)33;
            case BeginerStepIDType.STEP_47:
                    return (ushort)35;
            case BeginerStepIDType.STEP_48:
                    return (ushort)36;
            case BeginerStepIDType.STEP_49:
                    return (ushort)37;
            case BeginerStepIDType.STEP_50:
                    return (ushort)38;
            case BeginerStepIDType.STEP_51:
                    return (ushort)48;
            case BeginerStepIDType.STEP_52:
                return (ushort)39;
            case BeginerStepIDType.STEP_53:
                    return (ushort)40;
            case BeginerStepIDType.STEP_54:
                    return (ushort)41;
            case BeginerStepIDType.STEP_55:
                    return (ushort)42;
            case BeginerStepIDType.STEP_56:
                    return (ushort)43;
            case BeginerStepIDType.STEP_57:
                    return (ushort)44;
            case BeginerStepIDType.STEP_58:
                    return (ushort)45;
            case BeginerStepIDType.STEP_59:
                    return (ushort)46;
            case BeginerStepIDType.STEP_60:
                    return (ushort)47;
            case BeginerStepIDType.STEP_66:
                    return (ushort)49;
            case BeginerStepIDType.STEP_71:
                return (ushort)50;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Records Step's pass flag only when the step is still due and has a flag.
    /// </summary>
    private void BeginerSet(ushort Step, params object[] paramS)
    {
        // paramS is forwarded, so steps whose check reads arguments see the same values here.
        if (!this.BeginerCheck(Step, paramS))
        {
            return;
        }
        ushort flag = this.GetStepFlagID(Step);
        if (flag == 0)
        {
            return;
        }
        switch ((BeginerStepIDType)Step)
        {
            case BeginerStepIDType.STEP_23:
                // Recording STEP_23 also marks flag 12, which STEP_24's check waits for.
                Main.SaveData.Beginer.SetPass((ushort)12);
                break;
            case BeginerStepIDType.STEP_42:
                this._IsBeginStep42CanSetFlag = false;
                break;
        }
        // The step's own flag is set last, after any extra flags above.
        Main.SaveData.Beginer.SetPass(flag);
    }
    
    /// <summary>
    /// True once STEP_99 is no longer due (flag 153 set) or STEP_97 is no longer due (flag 146
    /// set).
    /// </summary>
    public bool IsFinishBeginer()
    {
        bool Finished = false;
        if (BeginerCheck((ushort)BeginerStepIDType.STEP_99) == false)
        {
            Finished = true;
        }
        else if (BeginerCheck((ushort)BeginerStepIDType.STEP_97) == false)
        {
            Finished = true;
        }
        return Finished;
    }

    /// <summary>
    /// Runs on entering the main scene. It resets per-scene markers, finishes a pending STEP_41 and
    /// closes any beginner window. It then starts the highest-priority due step and shows the main
    /// UI. The order of the branches matters, because an earlier due step hides every later one.
    /// </summary>
    public void MainSceneCheck()
    {
        // Per-scene markers are reset on every main-scene entry, before any step can set them
        // again.
        this._IsBeginStep22Cleaned = false;
        this._IsBeginStep22Showed = false;
        this.IsBeginStepLockTroop = false;
        // A STEP_41 left due from the build scene is finished here, which records its flag through
        // BeginnerBuildFinish.
        if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_41))
        {
            this.BeginerFinish((ushort)BeginerStepIDType.STEP_41);
        }
        // STEP_0 has no case in either switch of BeginerFinish, so this call only closes the
        // beginner window and destroys Light.
        this.BeginerFinish((ushort)BeginerStepIDType.STEP_0);
        // STEP_2 is tested before STEP_1. Both come before the STEP_99 test, so they run even
        // after the tutorial has been skipped.
        if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_2))
        {
            this.BeginerDo((ushort)BeginerStepIDType.STEP_2, true);
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_1))
        {
            this.BeginerDo((ushort)BeginerStepIDType.STEP_1, true);
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_99))
        {
            // While the tutorial is active, the order is: STEP_3, then the three mission blocks
            // (each restarting the STEP_100 highlight), then the STEP_110 block.
            if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_3))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_3, true);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_101))
            {
                // STEP_101, STEP_102 and STEP_103 all start STEP_100, which highlights menu item
                // (1, 0) for the next mission block.
                this.BeginerDo((ushort)BeginerStepIDType.STEP_100, true);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_102))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_100, true);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_103))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_100, true);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_110))
            {
                // Inside the STEP_110 block, the first due of STEP_7, STEP_21, STEP_11, STEP_14,
                // STEP_95 and STEP_111 starts. Only STEP_7, STEP_21 and STEP_111 start locked.
                if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_7))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_7, true);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
                }
                else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_21))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_21, true);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
                }
                else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_11))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_11);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
                }
                else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_14))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_14);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
                }
                else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_95))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_95);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
                }
                else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_111))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_111, true);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
                }
                else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_97) && Main.SaveData.FlagS.GetFlag_Infinity(238) == false)
                {
                    // STEP_109 opens the mailbox when STEP_97 is due and flag 238 is unset.
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_109, true);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
                }
            }
            else if (Main.SaveData.Beginer.Pass((ushort)BeginerStepIDType.STEP_1) &&
                     !Main.SaveData.Beginer.Pass((ushort)BeginerStepIDType.STEP_2) &&
                     !Main.SaveData.Beginer.Pass((ushort)BeginerStepIDType.STEP_48))
            {//當設備轉換時，若Step2與48未完成，則跑前面
                this.BeginerDo((ushort)BeginerStepIDType.STEP_51, false);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_111))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_111, true);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_141))
            {
                Main.BeginerManager.BeginerDo((ushort)BeginerStepIDType.STEP_141);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if(this.BeginerCheck((ushort)BeginerStepIDType.STEP_110) == false && 
                !string.IsNullOrEmpty(UI_PvP_LoseMessage.findNewRevengePlayerName()))
            {
                // The revenge prompt appears only once STEP_110 is done and a revenge name exists.
                // It opens the PvP loss window and switches to the broken main city.
                UI_PvP_LoseMessage.GetPvPMessagefirst = true;
                UI_PvP_LoseMessage.RevengePlayerName = UI_PvP_LoseMessage.findNewRevengePlayerName();
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_PVP_LOSE_MESSAGE, true);
                Main.SceneManager.Change_to_MainCity_in_Broken();
            }
            else
            {
                // The feedback dialog needs flags 61 and 49 unset, a battle win count at or above
                // N1 of parameter row 109, and no temporary achievement message pending.
                if (!Main.SaveData.FlagS.GetFlag_Infinity(61) && !Main.SaveData.FlagS.GetFlag_Infinity(49) &&
                    this.BattleWinCount >= Main.TableManager.GetParm(109).N1 &&
                    !Main.UIManager.UITechnology.TempShowAchiveMessage)
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.FeedBack);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    if (Main.UIManager.UIMailShop != null)
                    {
                        Main.UIManager.UIMailShop.OpenCheck();
                    }
                    if (Main.UIManager.UIChat != null)
                    {
                        Main.UIManager.UIChat.OpenCheck();
                    }
                }
                else if (Main.SaveData.FlagS.GetFlag_Infinity(237) &&
                        Main.SaveData.FlagS.GetFlag_Infinity(280) == false &&
                        !CheckBeginnerLightExist() &&
                        !this.AlreadyShowPAID)
                {
                    // The paid gift window opens at most once per singleton, when flag 237 is set,
                    // flag 280 is unset and no primary light is on screen. Otherwise the
                    // announcement shows.
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_PaidGift, true);
                    this.AlreadyShowPAID = true;
                }
                else
                {
                    Main.Announcement_Info.ShowMeeseage();
                }
            }
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_69))
        {
            // After the skip (flag 153 set), only STEP_69, the revenge prompt and the feedback or
            // announcement remain. STEP_69 starts locked but does not show the main UI here.
            this.BeginerDo((ushort)BeginerStepIDType.STEP_69, true);
        }
        else if (!string.IsNullOrEmpty(UI_PvP_LoseMessage.findNewRevengePlayerName()))
        {
            // Same revenge path as inside the tutorial branch, without the STEP_110 condition.
            UI_PvP_LoseMessage.GetPvPMessagefirst = true;
            UI_PvP_LoseMessage.RevengePlayerName = UI_PvP_LoseMessage.findNewRevengePlayerName();
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_PVP_LOSE_MESSAGE, true);
            Main.SceneManager.Change_to_MainCity_in_Broken();
        }
        else
        {
            // Flags 61 and 49 both unset and wins at the threshold lead to the feedback dialog.
            // Otherwise the announcement shows.
            if (!Main.SaveData.FlagS.GetFlag_Infinity(61) && !Main.SaveData.FlagS.GetFlag_Infinity(49))
            {
                if (this.BattleWinCount >= Main.TableManager.GetParm(109).N1)
                {
                    UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.FeedBack);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                    if (Main.UIManager.UIMailShop != null)
                    {
                        Main.UIManager.UIMailShop.OpenCheck();
                    }
                    if (Main.UIManager.UIChat != null)
                    {
                        Main.UIManager.UIChat.OpenCheck();
                    }
                }
                else
                {
                    Main.Announcement_Info.ShowMeeseage();
                }
            }
            else
            {
                Main.Announcement_Info.ShowMeeseage();
            }
        }
    }

    /// <summary>
    /// On entering the build scene while the tutorial is active, starts the first due build step in
    /// the order 22, 23, 24, 25, 26, 36, 41, 27, the same order CheckStepTurn uses. If none is due,
    /// it closes the beginner window. After the skip it does nothing.
    /// </summary>
    public void BuildSceneCheck()
    {
        // Only STEP_22 starts locked. The later build steps leave input unlocked.
        if (Main.BeginerManager.BeginerCheck((ushort)BeginerStepIDType.STEP_99))
        {
            if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_22))
            {
                // STEP_22 starts without AvailableBuildingSpot. STEP_23 and STEP_24 started here
                // get no argument, so they keep any list set earlier.
                this.BeginerDo((ushort)BeginerStepIDType.STEP_22, true);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_23))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_23);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_24))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_24);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_25, true))
            {
                // The extra true passed to STEP_25's check above is not read by its case.
                this.BeginerDo((ushort)BeginerStepIDType.STEP_25);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_26))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_26);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_36))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_36);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_41))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_41);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_27))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_27);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else
            {
                // With no build step due, the window is closed so no stale beginner text stays
                // visible.
                Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
            }
        }
    }

    /// <summary>
    /// On entering the mission field, starts the mission-block hint that is due, or STEP_18 or
    /// STEP_30. Outside the tutorial only STEP_18 and STEP_30 can start.
    /// </summary>
    public void MissionFieldCheck()
    {
        if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_99))
        {
            if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_101))
            {
                // Reopens the STEP_74 to STEP_78 hints for this visit before starting STEP_106.
                this.IsBeginStep74Finish = false;
                this.IsBeginStep75Finish = false;
                this.IsBeginStep76Finish = false;
                this.IsBeginStep77Finish = false;
                this.IsBeginStep78Finish = false;
                this.BeginerDo((ushort)BeginerStepIDType.STEP_106);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (!this.BeginerCheck((ushort)BeginerStepIDType.STEP_101) && this.BeginerCheck((ushort)BeginerStepIDType.STEP_102))
            {
                // Reopens STEP_80 to STEP_82 before starting STEP_79, so the second block's hints
                // repeat on each visit.
                this.IsBeginStep80Finish = false;
                this.IsBeginStep81Finish = false;
                this.IsBeginStep82Finish = false;
                this.BeginerDo((ushort)BeginerStepIDType.STEP_79);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (!this.BeginerCheck((ushort)BeginerStepIDType.STEP_102) && this.BeginerCheck((ushort)BeginerStepIDType.STEP_103))
            {
                // The third block starts STEP_83 without resetting any markers.
                this.BeginerDo((ushort)BeginerStepIDType.STEP_83);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_87) && BeginerCheck((ushort)BeginerStepIDType.STEP_38))
            {
                // STEP_87 starts locked only while STEP_38 is also due, that is, while flag 26 is
                // unset.
                this.BeginerDo((ushort)BeginerStepIDType.STEP_87, true);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_18))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_18);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_30))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_30);
                Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
            }
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_18))
        {
            // After the skip, STEP_18 and then STEP_30 are still offered. Otherwise the beginner
            // window is closed.
            this.BeginerDo((ushort)BeginerStepIDType.STEP_18);
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_30))
        {
            this.BeginerDo((ushort)BeginerStepIDType.STEP_30);
            Main.UIManager.ShowGameUI((int)UI_NUM.UI_MAIN, true);
        }
        else
        {
            // Closing here clears any beginner window left open by an earlier scene.
            Main.UIManager.CloseGameUI((int)UI_NUM.UI_BEIGINER);
        }
    }

    /// <summary>
    /// Called when the beginner window is clicked. It picks the next hint by priority, and only
    /// while the tutorial is active.
    /// </summary>
    public void UIBeginerClickCheck()
    {
        // After the skip, clicks never start another step from here.
        if (!this.BeginerCheck((ushort)BeginerStepIDType.STEP_99))
        {
            return;
        }
        if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_108))
        {
            // Starting and then finishing STEP_108 back to back plays the replay and sets flag 239
            // at once, so the replay is offered only one time.
            this.BeginerDo((ushort)BeginerStepIDType.STEP_108, true);
            this.BeginerFinish((ushort)BeginerStepIDType.STEP_108);
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_1))
        {
            this.BeginerDo((ushort)BeginerStepIDType.STEP_1, true);
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_101))
        {
            // Within the first mission block: STEP_3 first, then STEP_75, then, once STEP_76 is
            // finished, STEP_77 and after it STEP_78.
            if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_3))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_3, true);
            }
            else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_75))
            {
                this.BeginerDo((ushort)BeginerStepIDType.STEP_75);
            }
            else if (!this.BeginerCheck((ushort)BeginerStepIDType.STEP_76))
            {
                if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_77))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_77);
                }
                else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_78))
                {
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_78);
                }
            }
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_102))
        {
            if (!this.BeginerCheck((ushort)BeginerStepIDType.STEP_81) && this.BeginerCheck((ushort)BeginerStepIDType.STEP_82))
            {
                // STEP_82 follows only after STEP_81 is finished. Its check has already cleared
                // the lock, and this call sets it again.
                this.BeginerDo((ushort)BeginerStepIDType.STEP_82, true);
            }
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_41))
        {
            // STEP_41 and STEP_27 are offered by click as well as by BuildSceneCheck.
            this.BeginerDo((ushort)BeginerStepIDType.STEP_41);
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_27))
        {
            this.BeginerDo((ushort)BeginerStepIDType.STEP_27);
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_53))
        {
            this.BeginerDo((ushort)BeginerStepIDType.STEP_53, true);
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_49))
        {
            this.BeginerDo((ushort)BeginerStepIDType.STEP_49, true);
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_54))
        {
            this.BeginerDo((ushort)BeginerStepIDType.STEP_54, true);
        }
        else if (this.BeginerCheck((ushort)BeginerStepIDType.STEP_104) && !this.BeginerCheck((ushort)BeginerStepIDType.STEP_85) && this.BeginerCheck((ushort)BeginerStepIDType.STEP_86))
        {
            // STEP_86 follows STEP_85 only while STEP_104 is due, that is, while flag 150 is
            // unset.
            this.BeginerDo((ushort)BeginerStepIDType.STEP_86);
        }
    }

    /// <summary>
    /// Maps a beginner-window click to the matching finish. Listed steps finish themselves.
    /// </summary>
    public void UIBeginerClickFinish(ushort Step)
    {
        switch ((BeginerStepIDType)Step)
        {
            case BeginerStepIDType.STEP_2:
            case BeginerStepIDType.STEP_18:
            case BeginerStepIDType.STEP_30:
            case BeginerStepIDType.STEP_35:
            case BeginerStepIDType.STEP_36:
            case BeginerStepIDType.STEP_41:
            case BeginerStepIDType.STEP_43:
            case BeginerStepIDType.STEP_45:
            case BeginerStepIDType.STEP_47:
            case BeginerStepIDType.STEP_48:
            case BeginerStepIDType.STEP_49:
            case BeginerStepIDType.STEP_51:
            case BeginerStepIDType.STEP_53:
            case BeginerStepIDType.STEP_61:
            case BeginerStepIDType.STEP_62:
            case BeginerStepIDType.STEP_63:
            case BeginerStepIDType.STEP_64:
            case BeginerStepIDType.STEP_65:
            case BeginerStepIDType.STEP_66:
            case BeginerStepIDType.STEP_72:
            case BeginerStepIDType.STEP_74:
            case BeginerStepIDType.STEP_75:
            case BeginerStepIDType.STEP_76:
            case BeginerStepIDType.STEP_77:
            case BeginerStepIDType.STEP_78:
            case BeginerStepIDType.STEP_80:
            case BeginerStepIDType.STEP_81:
            case BeginerStepIDType.STEP_82:
            case BeginerStepIDType.STEP_84:
            case BeginerStepIDType.STEP_85:
            case BeginerStepIDType.STEP_86:
            case BeginerStepIDType.STEP_89:
            case BeginerStepIDType.STEP_90:
            case BeginerStepIDType.STEP_91:
            case BeginerStepIDType.STEP_95:
            case BeginerStepIDType.STEP_99:
            case BeginerStepIDType.STEP_110:
            case BeginerStepIDType.STEP_115:
            case BeginerStepIDType.STEP_119:
            case BeginerStepIDType.STEP_128:
            case BeginerStepIDType.STEP_130:
            case BeginerStepIDType.STEP_132:
                this.BeginerFinish(Step);
                break;
            case BeginerStepIDType.STEP_39:
            case BeginerStepIDType.STEP_40:
            case BeginerStepIDType.STEP_50:
                // STEP_39, STEP_40 and STEP_50 only close the window through STEP_0, so no pass
                // flag is recorded for them here.
                this.BeginerFinish((ushort)BeginerStepIDType.STEP_0);
                break;
            case BeginerStepIDType.STEP_42:
                // Passes false so BeginerFinish takes its STEP_42 early path: it sets the can-set
                // marker and records nothing.
                this.BeginerFinish((ushort)BeginerStepIDType.STEP_42, false);
                break;
        }
    }

    /// <summary>
    /// Filters a touch on the world during the current step. The layout of parms depends on the
    /// scene. In the main scene, index 0 is the touched BuildEditUnit, 2 the handler name and 3 its
    /// argument. In the build scene, indices 1 and 2 hold the name and argument.
    /// </summary>
    public bool BeginerTouchCheck(EGameStatus st, params object[] parms)
    {
        BuildEditUnit buildUnit = null;
        string funcName = string.Empty;
        object funcParam = null;
        // In any other scene funcName stays empty and buildUnit stays null, so the Equals tests
        // below are false and steps that read buildUnit cannot be handled.
        switch (st)
        {
            case EGameStatus.Main:
                buildUnit = parms[0] as BuildEditUnit;
                funcName = parms[2] as string;
                funcParam = parms[3];
                break;
            case EGameStatus.Build:
                funcName = parms[1] as string;
                funcParam = parms[2];
                break;
        }
        // Returning true lets the touch through and false rejects it. Steps without a case allow
        // everything.
        switch ((BeginerStepIDType)this._NowDoStep)
        {
            // Window and UI-only steps reject every world touch.
            case BeginerStepIDType.STEP_1:
            case BeginerStepIDType.STEP_2:
            case BeginerStepIDType.STEP_3:
            case BeginerStepIDType.STEP_8:
            case BeginerStepIDType.STEP_9:
            case BeginerStepIDType.STEP_10:
            case BeginerStepIDType.STEP_20:
            case BeginerStepIDType.STEP_21:
            case BeginerStepIDType.STEP_34:
            case BeginerStepIDType.STEP_48:
            case BeginerStepIDType.STEP_49:
            case BeginerStepIDType.STEP_53:
            case BeginerStepIDType.STEP_54:
            case BeginerStepIDType.STEP_55:
            case BeginerStepIDType.STEP_56:
            case BeginerStepIDType.STEP_57:
            case BeginerStepIDType.STEP_58:
            case BeginerStepIDType.STEP_59:
            case BeginerStepIDType.STEP_61:
            case BeginerStepIDType.STEP_62:
            case BeginerStepIDType.STEP_63:
            case BeginerStepIDType.STEP_64:
            case BeginerStepIDType.STEP_72:
            case BeginerStepIDType.STEP_100:
            case BeginerStepIDType.STEP_107:
            case BeginerStepIDType.STEP_108:
                return false;
            case BeginerStepIDType.STEP_7:
            case BeginerStepIDType.STEP_19:
                // Only building 103, the building these steps light, is accepted. buildUnit must
                // be present, which only the main scene layout supplies.
                if (buildUnit.TableData.ID != 103)
                {
                    return false;
                }
                return true;
            case BeginerStepIDType.STEP_22:
                // For STEP_22, drags move the camera here and are then rejected, so the world
                // cannot be dragged through the normal path.
                if (funcName.Equals("OnDrag"))
                {
                    Main.PD_Mgr.MainCameraMove();
                    return false;
                }
                if (funcName.Equals("OnPress"))
                {
                    // funcParam must be a boxed bool. A press must land on block (10, 2), the
                    // block BeginerDo lit.
                    if ((bool)funcParam)
                    {
                        Main.PD_Mgr.McStopChk();
                        this.touchPos = UICamera.lastTouchPosition;
                        this.touchTime = Time.time;
                        RBlockPos pressPos = GlobalFunction.GetDataBlockPosition(UICamera.lastHit.point);
                        if (pressPos.X != 10 || pressPos.Y != 2)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // On release, only a touch CheckClickMode judges a tap is checked against
                        // (10, 2). A release judged a drag is accepted.
                        Main.PD_Mgr.McIT_Init();
                        if (GlobalFunction.CheckClickMode(this.touchTime, this.touchPos, UICamera.lastTouchPosition))
                        {
                            RBlockPos releasePos = GlobalFunction.GetDataBlockPosition(UICamera.lastHit.point);
                            if (releasePos.X != 10 || releasePos.Y != 2)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            case BeginerStepIDType.STEP_23:
            case BeginerStepIDType.STEP_24:
                // STEP_23 and STEP_24 work like STEP_22, but the block must be in
                // AvailableBuildingSpot, which BeginerDo must have set.
                if (funcName.Equals("OnDrag"))
                {
                    Main.PD_Mgr.MainCameraMove();
                    return false;
                }
                if (funcName.Equals("OnPress"))
                {
                    if ((bool)funcParam)
                    {
                        Main.PD_Mgr.McStopChk();
                        this.touchPos = UICamera.lastTouchPosition;
                        this.touchTime = Time.time;
                        RBlockPos pressPos = GlobalFunction.GetDataBlockPosition(UICamera.lastHit.point);
                        bool pressFound = false;
                        // With spots (3, 4) and (5, 6), a press at (5, 6) is accepted and one at
                        // (4, 4) is rejected. The loop stops at the first match.
                        for (int spotIdx = 0; spotIdx < this.AvailableBuildingSpot.Count && !pressFound; spotIdx++)
                        {
                            if (pressPos.X == this.AvailableBuildingSpot[spotIdx].X && pressPos.Y == this.AvailableBuildingSpot[spotIdx].Y)
                            {
                                pressFound = true;
                            }
                        }
                        if (!pressFound)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        Main.PD_Mgr.McIT_Init();
                        // The release test repeats the spot search, and again only for taps.
                        if (GlobalFunction.CheckClickMode(this.touchTime, this.touchPos, UICamera.lastTouchPosition))
                        {
                            RBlockPos releasePos = GlobalFunction.GetDataBlockPosition(UICamera.lastHit.point);
                            bool releaseFound = false;
                            for (int spotIdx = 0; spotIdx < this.AvailableBuildingSpot.Count && !releaseFound; spotIdx++)
                            {
                                if (releasePos.X == this.AvailableBuildingSpot[spotIdx].X && releasePos.Y == this.AvailableBuildingSpot[spotIdx].Y)
                                {
                                    releaseFound = true;
                                }
                            }
                            if (!releaseFound)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            // STEP_25 allows every touch and only calls McStopChk on drags.
            case BeginerStepIDType.STEP_25:
                if (funcName.Equals("OnDrag"))
                {
                    Main.PD_Mgr.McStopChk();
                }
                return true;
            case BeginerStepIDType.STEP_69:
                // Touching building 101 while STEP_70 is due finishes STEP_69, opens the hint
                // window and starts STEP_70 locked. The touch is allowed either way.
                if (buildUnit.TableData.ID == 101 && this.BeginerCheck((ushort)BeginerStepIDType.STEP_70))
                {
                    this.BeginerFinish((ushort)BeginerStepIDType.STEP_69);
                    Main.UIManager.ShowGameUI((int)UI_NUM.UI_HINT, true);
                    this.BeginerDo((ushort)BeginerStepIDType.STEP_70, true);
                }
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// Filters a UI event for the current step. Matching is by GameObject name, so objects that
    /// share a name count as the same target. In most step cases, the object the step highlights
    /// returns false and everything else returns true. Steps without a case return false.
    /// </summary>
    public bool BeginerUICheck(GameObject go, string funcName, object obj)
    {
        // While the beginner window is open, its background and button objects return false
        // whatever the step.
        if (Main.UIManager.UIBeginer != null && Main.UIManager.UIBeginer.Opened)
        {
            if (go.name.Equals(Main.UIManager.UIBeginer.Sprite_BG_3_Delegate.gameObject.name) ||
                go.name.Equals(Main.UIManager.UIBeginer.Sprite_BG_1_Delegate.gameObject.name) ||
                go.name.Equals(Main.UIManager.UIBeginer.Sprite_BG_13_Delegate.gameObject.name) ||
                go.name.Equals(Main.UIManager.UIBeginer.Btn13_Submit_Delegate.gameObject.name) ||
                go.name.Equals(Main.UIManager.UIBeginer.Btn13_Cancel_Delegate.gameObject.name) ||
                go.name.Equals(Main.UIManager.UIBeginer.Sprite_BG_4_Delegate.gameObject.name) ||
                go.name.Equals(Main.UIManager.UIBeginer.Sprite_BG_5_Delegate.gameObject.name) ||
                go.name.Equals(Main.UIManager.UIBeginer.Sprite_BG_6_Delegate.gameObject.name) ||
                go.name.Equals(Main.UIManager.UIBeginer.Sprite_BG_7_Delegate.gameObject.name))
            {
                return false;
            }
        }
        // The achievement message background and the helper background also return false while
        // their windows are open.
        if (Main.UIManager.UIAchievementMessage != null && Main.UIManager.UIAchievementMessage.Opened &&
            go.name.Equals(Main.UIManager.UIAchievementMessage.SSprite_Achievement_Message_BBG_Delegate.gameObject.name))
        {
            return false;
        }
        if (Main.UIManager.UIHelper != null && Main.UIManager.UIHelper.Opened &&
            go.name.Equals(Main.UIManager.UIHelper.SSprite_BG_Delegate.gameObject.name))
        {
            return false;
        }
        // All tests from here on depend on the step BeginerDo or DoFightEducation last started.
        switch ((BeginerStepIDType)this._NowDoStep)
        {
            case BeginerStepIDType.STEP_7:
            case BeginerStepIDType.STEP_19:
            case BeginerStepIDType.STEP_22:
            case BeginerStepIDType.STEP_23:
            case BeginerStepIDType.STEP_24:
            case BeginerStepIDType.STEP_48:
            case BeginerStepIDType.STEP_49:
            case BeginerStepIDType.STEP_53:
                // Steps whose target lies in the world return true for everything except the
                // object named Ground.
                return !go.name.Equals("Ground");
            case BeginerStepIDType.STEP_8:
            case BeginerStepIDType.STEP_20:
                // When the window that holds the step's target is not open, these cases return
                // false for every object.
                if (Main.UIManager.UIHint == null || !Main.UIManager.UIHint.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIHint.Btn_L.gameObject.name);
            case BeginerStepIDType.STEP_9:
            case BeginerStepIDType.STEP_34:
                if (Main.UIManager.UILvupDetail == null || !Main.UIManager.UILvupDetail.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UILvupDetail.Btn_OK.gameObject.name);
            case BeginerStepIDType.STEP_10:
                if (Main.UIManager.UIHint == null || !Main.UIManager.UIHint.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIHint.Btn_Finish.gameObject.name);
            case BeginerStepIDType.STEP_21:
                if (Main.UIManager.UIMenuList == null || !Main.UIManager.UIMenuList.Opened)
                {
                    return false;
                }
                // For STEP_21, both menu item (0, 0) and the ground return false.
                return !go.name.Equals(Main.UIManager.UIMenuList.GetItem(0, 0).name) && !go.name.Equals("Ground");
            case BeginerStepIDType.STEP_54:
                if (Main.UIManager.UIMailBox == null || !Main.UIManager.UIMailBox.Opened)
                {
                    return false;
                }
                // Returns true only on the Alliance tab and for objects other than the
                // research-not-chosen background. On any other tab, every object returns false.
                return UI_MailBox.CurrentTab == UI_MailBox.TabTypes.Alliance &&
                       !go.name.Equals(Main.UIManager.UIMailBox.AllianceReserchNotChooseBG.gameObject.name);
            case BeginerStepIDType.STEP_55:
                if (Main.UIManager.UIMailBox == null || !Main.UIManager.UIMailBox.Opened)
                {
                    return false;
                }
                // Compares the parent's name, so any child of research cell 1 counts as the
                // target.
                return !go.transform.parent.name.Equals(Main.UIManager.UIMailBox.ToCellResearchName(1));
            case BeginerStepIDType.STEP_56:
                if (Main.UIManager.UIMailBox == null || !Main.UIManager.UIMailBox.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIMailBox.Btn_ChooseOk.gameObject.name);
            case BeginerStepIDType.STEP_57:
                if (Main.UIManager.UIMailBox == null || !Main.UIManager.UIMailBox.Opened)
                {
                    return false;
                }
                // Likewise, any child of alliance cell 0 counts as the target for STEP_57.
                return !go.transform.parent.name.Equals(Main.UIManager.UIMailBox.ToCellAlliaceName(0));
            case BeginerStepIDType.STEP_58:
                if (Main.UIManager.UIMailBox == null || !Main.UIManager.UIMailBox.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIMailBox.AllianceGetButton.gameObject.name);
            case BeginerStepIDType.STEP_59:
                if (Main.UIManager.UITroop == null || !Main.UIManager.UITroop.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UITroop.UnitButton_Equip1.gameObject.name);
            case BeginerStepIDType.STEP_61:
                return !go.name.Equals("Sprite_BG_1");
            case BeginerStepIDType.STEP_62:
                if (Main.UIManager.UIBeginer == null || !Main.UIManager.UIBeginer.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIBeginer.Sprite_BG_11_Delegate.gameObject.name);
            case BeginerStepIDType.STEP_63:
                if (Main.UIManager.UIBeginer == null || !Main.UIManager.UIBeginer.Opened)
                {
                    return false;
                }
                // Returns false only for a click on Sprite_BG_1. A press or drag on it returns
                // true.
                return !go.name.Equals("Sprite_BG_1") || !funcName.Equals("OnClick");
            case BeginerStepIDType.STEP_64:
                if (Main.UIManager.UIBeginer == null || !Main.UIManager.UIBeginer.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIExplore.Btn_ChangeMap_Delegate.gameObject.name);
            case BeginerStepIDType.STEP_65:
                {
                    // Example: Blocks_012 becomes Blocks_0 after Remove(8) and returns false. A
                    // name of 8 characters or fewer, such as Blocks_0 itself, returns true.
                    string objName = go.name;
                    if (objName.Length < 9)
                    {
                        return true;
                    }
                    return !objName.Remove(8).Equals("Blocks_0");
                }
            case BeginerStepIDType.STEP_66:
                return !go.name.Equals(Main.UIManager.UIExplore.Btn_Explore.gameObject.name);
            case BeginerStepIDType.STEP_68:
                {
                    // Objects without a UIButtonDelegate return true. Delegates tagged 4, the
                    // panel item STEP_68 lights, return false.
                    UIButtonDelegate buttonDelegate = go.GetComponent<UIButtonDelegate>();
                    if (buttonDelegate == null)
                    {
                        return true;
                    }
                    return buttonDelegate.Tag != 4;
                }
            case BeginerStepIDType.STEP_72:
            case BeginerStepIDType.Education1Step1:
            case BeginerStepIDType.Education1Step2:
                // Education1Step1 and Education1Step2 share STEP_72's rule, so during fight
                // education hints the beginner window's first background returns false.
                if (Main.UIManager.UIBeginer == null || !Main.UIManager.UIBeginer.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIBeginer.Sprite_BG_1_Delegate.gameObject.name);
            case BeginerStepIDType.STEP_74:
            case BeginerStepIDType.STEP_80:
            case BeginerStepIDType.STEP_84:
            case BeginerStepIDType.STEP_87:
            case BeginerStepIDType.STEP_115:
            case BeginerStepIDType.STEP_117:
            case BeginerStepIDType.STEP_119:
            case BeginerStepIDType.STEP_128:
            case BeginerStepIDType.STEP_130:
            case BeginerStepIDType.STEP_131:
            case BeginerStepIDType.STEP_132:
            case BeginerStepIDType.STEP_136:
                // These window-only steps return true for everything except the beginner window
                // objects handled at the top.
                return true;
            case BeginerStepIDType.STEP_81:
                if (Main.UIManager.UIMenuList == null || !Main.UIManager.UIMenuList.Opened)
                {
                    return false;
                }
                // While the battle mutual window is open, its big background returns false for
                // STEP_81, STEP_82 and STEP_85.
                if (Main.UIManager.UIBattleMutual != null && Main.UIManager.UIBattleMutual.Opened &&
                    go.name.Equals(Main.UIManager.UIBattleMutual.BIG_BBG_Delegate.gameObject.name))
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIMenuList.GetItem(GlobalFunction.GetDragonSkillID(), 1).name);
            case BeginerStepIDType.STEP_82:
                if (Main.UIManager.UIMenuList == null || !Main.UIManager.UIMenuList.Opened)
                {
                    return false;
                }
                if (Main.UIManager.UIBattleMutual != null && Main.UIManager.UIBattleMutual.Opened &&
                    go.name.Equals(Main.UIManager.UIBattleMutual.BIG_BBG_Delegate.gameObject.name))
                {
                    return false;
                }
                return !go.name.Equals("Ground");
            case BeginerStepIDType.STEP_85:
                if (Main.UIManager.UIMenuList == null || !Main.UIManager.UIMenuList.Opened)
                {
                    return false;
                }
                if (Main.UIManager.UIBattleMutual != null && Main.UIManager.UIBattleMutual.Opened &&
                    go.name.Equals(Main.UIManager.UIBattleMutual.BIG_BBG_Delegate.gameObject.name))
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIMenuList.GetItem(17, 4).name);
            case BeginerStepIDType.STEP_111:
                if (Main.UIManager.UIMenuList == null || !Main.UIManager.UIMenuList.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIMenuList.GetItem(12, 0).name);
            case BeginerStepIDType.STEP_112:
                if (Main.UIManager.UIOtherBtnPanel == null || !Main.UIManager.UIOtherBtnPanel.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIOtherBtnPanel.GetItem(13).name);
            case BeginerStepIDType.STEP_113:
            case BeginerStepIDType.STEP_118:
                {
                    if (Main.UIManager.UIGeneral == null || !Main.UIManager.UIGeneral.Opened)
                    {
                        return false;
                    }
                    // Children of the first sorted general's content root return true only for
                    // OnDrag. Objects elsewhere return true.
                    GameObject contentRoot = Main.UIManager.UIGeneral.GetGeneralsContent(GlobalFunction.Int_To_Ushort(Main.SaveData.GeneralBag.SortGeneralS[0].ServerIndex)).root;
                    if (go.transform.parent.gameObject != contentRoot)
                    {
                        return true;
                    }
                    // Any event on the highlighted entry other than OnDrag returns false.
                    return funcName.Equals("OnDrag");
                }
            case BeginerStepIDType.STEP_114:
                if (Main.UIManager.UIGeneral == null || !Main.UIManager.UIGeneral.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIGeneral.Btn_GeneralInfo_RightDelegate.gameObject.name);
            case BeginerStepIDType.STEP_121:
                if (Main.UIManager.UIGeneral == null || !Main.UIManager.UIGeneral.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIGeneral.Btn_Mixture_Material1Delegate.gameObject.name);
            case BeginerStepIDType.STEP_122:
            case BeginerStepIDType.STEP_134:
                {
                    if (Main.UIManager.UIGeneralCommon == null || !Main.UIManager.UIGeneralCommon.Opened)
                    {
                        return false;
                    }
                    UI_GeneralCommon.ChooseContentView chooseContent = Main.UIManager.UIGeneralCommon.GetFirstChooseContent();
                    if (chooseContent == null)
                    {
                        return false;
                    }
                    if (chooseContent.root == null)
                    {
                        return false;
                    }
                    if (go.transform.parent.gameObject != chooseContent.root)
                    {
                        return true;
                    }
                    return funcName.Equals("OnDrag");
                }
            case BeginerStepIDType.STEP_123:
                if (Main.UIManager.UIGeneralCommon == null || !Main.UIManager.UIGeneralCommon.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIGeneralCommon.Btn_Sell_OkDelegate.gameObject.name);
            case BeginerStepIDType.STEP_124:
                if (Main.UIManager.UIGeneral == null || !Main.UIManager.UIGeneral.Opened)
                {
                    return false;
                }
                return !go.name.Equals(Main.UIManager.UIGeneral.Btn_Mixture_RDelegate.gameObject.name);
            case BeginerStepIDType.STEP_133:
                {
                    if (Main.UIManager.UIGeneral == null || !Main.UIManager.UIGeneral.Opened)
                    {
                        return false;
                    }
                    GameObject skillRoot = Main.UIManager.UIGeneral.GetFirstGeneralSkillContent().root;
                    // Returns true for any object not parented directly under the first skill
                    // entry's root. There is no drag exception here.
                    return go.transform.parent.gameObject != skillRoot;
                }
            case BeginerStepIDType.STEP_137:
                {
                    if (Main.UIManager.UIGeneralCommon == null || !Main.UIManager.UIGeneralCommon.Opened)
                    {
                        return false;
                    }
                    UI_GeneralCommon.SkillContentView skillContent = Main.UIManager.UIGeneralCommon.GetFirstSkillContent(true);
                    if (skillContent == null)
                    {
                        return false;
                    }
                    if (skillContent.root == null)
                    {
                        return false;
                    }
                    if (go.transform.parent.gameObject != skillContent.root)
                    {
                        return true;
                    }
                    return funcName.Equals("OnDrag");
                }
            case BeginerStepIDType.STEP_138:
                if (Main.UIManager.UIGeneralCommon == null || !Main.UIManager.UIGeneralCommon.Opened)
                {
                    return false;
                }
                // Compares object identity rather than name, unlike most cases above.
                return go != Main.UIManager.UIGeneralCommon.Btn_Skill_OkDelegate.gameObject;
            case BeginerStepIDType.STEP_139:
                if (Main.UIManager.UIMessageBox == null || !Main.UIManager.UIMessageBox.Opened)
                {
                    return false;
                }
                if (Main.UIManager.UIMessageBox.BtnAskOkDelegate == null)
                {
                    return false;
                }
                return go != Main.UIManager.UIMessageBox.BtnAskOkDelegate.gameObject;
            default:
                return false;
        }
    }

    /// <summary>
    /// Lifts the tutorial lock while the exit dialog is open and restores it when the dialog
    /// closes. Opening saves the lock only if nothing is saved yet, so a second open keeps the
    /// first saved value. Closing with nothing saved does nothing.
    /// </summary>
    public void AndroiExitGame(bool isOpen)
    {
        if (isOpen)
        {
            // The stack never holds more than one entry, because pushing is skipped whenever it is
            // non-empty.
            if (this.prevIsLock.Count > 0)
            {
                return;
            }
            // Push converts the CLock to bool, which applies the 120-second expiry at that moment.
            this.prevIsLock.Push(this.isLock);
            this.isLock = false;
        }
        else if (this.prevIsLock.Count > 0)
        {
            // The restored bool becomes a new CLock, so the expiry window starts again from the
            // moment the dialog closes.
            this.isLock = this.prevIsLock.Pop();
        }
    }

    /// <summary>
    /// STEP_27 ends the build chain by marking every chain flag plus its own without going through
    /// BeginerCheck. The other build steps clear the lock and record through BeginerSet.
    /// </summary>
    private void BeginnerBuildFinish(ushort Step)
    {
        switch (Step)
        {
            case (ushort)BeginerStepIDType.STEP_27:
                {
                    // Marks the flags of STEP_41, 22, 23, 24, 25, 26 and 36, then STEP_27's flag
                    // 16. This covers any steps skipped on the way.
                    Main.SaveData.Beginer.SetPass(this.GetStepFlagID((ushort)BeginerStepIDType.STEP_41));
                    Main.SaveData.Beginer.SetPass(this.GetStepFlagID((ushort)BeginerStepIDType.STEP_22));
                    Main.SaveData.Beginer.SetPass(this.GetStepFlagID((ushort)BeginerStepIDType.STEP_23));
                    Main.SaveData.Beginer.SetPass(this.GetStepFlagID((ushort)BeginerStepIDType.STEP_24));
                    Main.SaveData.Beginer.SetPass(this.GetStepFlagID((ushort)BeginerStepIDType.STEP_25));
                    Main.SaveData.Beginer.SetPass(this.GetStepFlagID((ushort)BeginerStepIDType.STEP_26));
                    Main.SaveData.Beginer.SetPass(this.GetStepFlagID((ushort)BeginerStepIDType.STEP_36));
                    Main.SaveData.Beginer.SetPass(this.GetStepFlagID(Step));
                    this.IsLock = false;
                    // Sends flag 16 with SendMsg_009_002 and the value 1. Build steps never reach
                    // the SendMsg_009_003 path in BeginerFinish.
                    Main.NetManage.SendMsg_009_002((ushort)this.GetStepFlagID(Step), 1);
                    Main.NetManage.AddDebugLogPublic(string.Format("[Info] Beginer Set ID {0}", Step));
                }
                break;
            case (ushort)BeginerStepIDType.STEP_22:
            case (ushort)BeginerStepIDType.STEP_23:
            case (ushort)BeginerStepIDType.STEP_24:
            case (ushort)BeginerStepIDType.STEP_25:
            case (ushort)BeginerStepIDType.STEP_26:
            case (ushort)BeginerStepIDType.STEP_36:
            case (ushort)BeginerStepIDType.STEP_41:
                this.IsLock = false;
                // The array { 1 } is forwarded to BeginerCheck, whose build cases do not read it.
                this.BeginerSet(Step, new object[] { 1 });
                break;
        }
    }

    /// <summary>
    /// A fixed-size bit set over size bytes: index i lives in byte i / 8 at bit i % 8. For example,
    /// index 11 is bit 3 of byte 1.
    /// </summary>
    private class CBitFlagS
    {
        public bool this[int index]
        {
            get
            {
                // The getter returns false for any index outside 0 to size × 8 − 1 instead of
                // throwing.
                if (index < 0)
                {
                    return false;
                }
                if (index >= this.size * 8)
                {
                    return false;
                }
                // With size 1, index 7 gives i = 0 and j = 7, the top bit of the only byte.
                int i = index / 8;
                int j = index % 8;
                int num = (int)(this.BitFlagS[i] >> j & 1);
                if (num == 1)
                {
                    return true;
                }
                return false;
            }
            set
            {
                // The setter ignores indices at or above size × 8 and indices at or below 0, so
                // only indices 1 to size × 8 − 1 can change.
                if (index >= this.size * 8)
                {
                    return;
                }
                if (index <= 0)
                {
                    return;
                }
                int i = index / 8;
                int j = index % 8;
                int num = (int)this.BitFlagS[i];
                if (value)
                {
                    // j is always 0 to 7, so & 31 never changes it. With j = 3 the mask is binary
                    // 1000.
                    num |= (1 << (j & 31));
                }
                else
                {
                    num &= ~(1 << (j & 31));
                }
                this.BitFlagS[i] = (byte)num;
            }
        }

        /// <summary>
        /// Number of addressable bits; 8 for the one-byte instance used here.
        /// </summary>
        public int Length()
        {
            return this.size * 8;
        }

        /// <summary>
        /// Resets every bit to false without reallocating.
        /// </summary>
        public void Clear()
        {
            Array.Clear(BitFlagS, 0, BitFlagS.Length);
        }
        /// <summary>
        /// The byte array is sized once; the capacity cannot change afterwards.
        /// </summary>
        public CBitFlagS(byte size)
        {
            this.size = size;
            BitFlagS = new byte[size];
        }

        private byte[] BitFlagS;
        private byte size;
    }

    #region FightBeginner
    /// <summary>
    /// One byte gives eight bits, one per education step from Education1Step1 (bit 0) to
    /// Education4Step2 (bit 7).
    /// </summary>
    private CBitFlagS EducationFlags = new CBitFlagS(1);
    /// <summary>
    /// Resets the current step and all education bits. GameReStart calls this.
    /// </summary>
    public void ClearFightEducation() {
        this._NowDoStep = (ushort)BeginerStepIDType.STEP_0;
        this.EducationFlags.Clear();
    }

    /// <summary>
    /// Treats anything that is not a tech education mission, or any step without a flag (255), as
    /// done. Otherwise it reads the step's bit.
    /// </summary>
    public bool CheckFightEducationDone(ushort Step, int missionId) {
        if (!GlobalFunction.CheckTechEducationMission(missionId)) { return true; }
        byte flag = this.GetFightEducationFlag(Step);
        if(flag == 255) { return true; }
        switch ((BeginerStepIDType)Step) {
            case BeginerStepIDType.Education1Step1: return this.EducationFlags[flag];
            case BeginerStepIDType.Education1Step2: return this.EducationFlags[flag];
            case BeginerStepIDType.Education2Step1: return this.EducationFlags[flag];
            case BeginerStepIDType.Education2Step2: return this.EducationFlags[flag];
            case BeginerStepIDType.Education3Step1: return this.EducationFlags[flag];
            case BeginerStepIDType.Education3Step2: return this.EducationFlags[flag];
            case BeginerStepIDType.Education4Step1: return this.EducationFlags[flag];
            case BeginerStepIDType.Education4Step2: return this.EducationFlags[flag];
            default: return true;
        }
    }

    /// <summary>
    /// Steps outside the eight education steps get 255, the no-flag marker tested in
    /// CheckFightEducationDone.
    /// </summary>
    public byte GetFightEducationFlag(ushort Step) {
        switch ((BeginerStepIDType)Step) {
            case BeginerStepIDType.Education1Step1: return 0;
            case BeginerStepIDType.Education1Step2: return 1;
            case BeginerStepIDType.Education2Step1: return 2;
            case BeginerStepIDType.Education2Step2: return 3;
            case BeginerStepIDType.Education3Step1: return 4;
            case BeginerStepIDType.Education3Step2: return 5;
            case BeginerStepIDType.Education4Step1: return 6;
            case BeginerStepIDType.Education4Step2: return 7;
            default: return 255;
        }
    }

    /// <summary>
    /// Starts an in-battle education hint for missionId. Non-education missions do nothing.
    /// Otherwise it sets the lock and current step, then shows an Info window whose text ID depends
    /// on mission and step.
    /// </summary>
    public void DoFightEducation(ushort Step, int missionId, bool isLock = false) {
        if (!GlobalFunction.CheckTechEducationMission(missionId)) { return; }
        // The lock and current step are set before the switch, so a mission and step pair with no
        // case still updates both.
        this.isLock = isLock;
        this._NowDoStep = Step;
        // Each mission case chooses its own text IDs; Education1Step1 and Education1Step2 always
        // show a window.
        switch (missionId) {
            case TechID_Ref.EnemyOne_ReadyBoom:
                switch ((BeginerStepIDType)Step) {
                    case BeginerStepIDType.Education1Step1:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(485);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                    case BeginerStepIDType.Education1Step2:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(486);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                } break;
            case TechID_Ref.EnemyOne_CriMerry:
             switch ((BeginerStepIDType)Step) {
                    case BeginerStepIDType.Education1Step1:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(487);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                    case BeginerStepIDType.Education1Step2:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(488);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
             } break;
            case TechID_Ref.EnemyOne_CallMoreMerry:
             switch ((BeginerStepIDType)Step) {
                    case BeginerStepIDType.Education1Step1:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(489);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                    case BeginerStepIDType.Education1Step2:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(490);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
             } break;
            case TechID_Ref.EnemyOne_TotalBEBOboom1:
             switch ((BeginerStepIDType)Step) {
                    case BeginerStepIDType.Education1Step1:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(491);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                    case BeginerStepIDType.Education1Step2:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(492);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
             } break;
            case TechID_Ref.EnemyTwo_Crialive:
                switch ((BeginerStepIDType)Step) {
                    case BeginerStepIDType.Education1Step1:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(493);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                    case BeginerStepIDType.Education1Step2:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(494);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                } break;
            case TechID_Ref.EnemyTwo_TotalBEBOboom1:
                switch ((BeginerStepIDType)Step) {
                    case BeginerStepIDType.Education1Step1:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(495);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                    case BeginerStepIDType.Education1Step2:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(496);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                    case BeginerStepIDType.Education2Step1:
                        // Education2Step1 runs only once per bit: when bit 2 is already set it
                        // returns without changes, until ClearFightEducation clears the bits.
                        if (this.CheckFightEducationDone(Step, missionId)) { return; }
                        // Sets bit 2 and resets the battle menu list, showing no window.
                        this.EducationFlags[GetFightEducationFlag(Step)] = true;
                        Main.UIManager.UIMenuList.ReSetBattleList();
                        break;
                } break;
            case TechID_Ref.EnemyThree_TotalBEBOboom2:
                switch ((BeginerStepIDType)Step) {
                    case BeginerStepIDType.Education1Step1:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(497);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                    case BeginerStepIDType.Education1Step2:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(498);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                } break;
            case TechID_Ref.EnemyTwo_TotalBEBOboom2:
                switch ((BeginerStepIDType)Step) {
                    case BeginerStepIDType.Education1Step1:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(499);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                    case BeginerStepIDType.Education1Step2:
                        UI_Beginer.SetUIStyle(UI_Beginer.UIStyle.Info, Step);
                        UI_Beginer.SetInfoStringId(500);
                        Main.UIManager.ShowGameUI((int)UI_NUM.UI_BEIGINER, true);
                        break;
                    case BeginerStepIDType.Education2Step1:
                        if (this.CheckFightEducationDone(Step, missionId)) { return; }
                        this.EducationFlags[GetFightEducationFlag(Step)] = true;
                        Main.UIManager.UIMenuList.ReSetBattleList();
                        break;
                } break;
        }
    }
    #endregion
}
