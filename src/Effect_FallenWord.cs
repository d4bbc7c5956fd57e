/*
 * Animates a string as one label per character, each dropping from FallHeight into its slot with a
 * staggered delay. Awake finds the template label and its TweenPosition among the children.
 * UpdateContent then runs CheckWordS to match the label count to Content, CheckSize to set scale,
 * spacing, text and centring, and CheckTween to set each tween's path and delay. The order matters
 * because each step uses what the previous one set. Start plays once, and Update reruns setup or
 * playback when the UpdateData or PlayAgain inspector flags are set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Effect_FallenWord :MonoBehaviour {

    Transform Grid_FallenWord;
    UILabel Lbl_FallenWord;
    TweenPosition Lbl_FallenWord_TweenPosition;

    public UITweener.Style Style;
    //文字大小
    public float FontSize = 28.0f;
    //文字下降高度
    public float FallHeight = 500.0f;
    //內容
    public string Content = "Hello,World!";
    //字與字下降的間隔
    public float FallenGap = 0.5f;
    //字與字之間的間隔
    public float WordGap = 0;
    //字落下的時間
    public float Duration = 1.0f;    
    public bool PlayAgain = false;
    public bool UpdateData = false;


    void Initialization()
    {
        // The search includes inactive children; a child named "Lbl_FallenWord" supplies both the
        // label and its TweenPosition, and other names are skipped.
        MonoBehaviour[] monos = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < monos.Length; ++i)
        {
            switch (monos[i].gameObject.name)
            {
                case "Lbl_FallenWord":
                    if (monos[i] is UILabel)
                    {
                        Lbl_FallenWord = monos[i] as UILabel;
                        continue;
                    }
                    if (monos[i] is TweenPosition)
                    {
                        Lbl_FallenWord_TweenPosition = monos[i] as TweenPosition;
                    }
                    continue;
                default:
                    continue;
            }
        }        
        // The grid is taken as the first child; clones made in CheckWordS are parented under it.
        Grid_FallenWord = transform.GetChild(0);
    }

    List<GameObject> ListWordS = null;
    void Awake()
    {        
        Initialization();
        ListWordS = new List<GameObject>();
        // The template label is element 0 and is the source of every clone, so it stays in the
        // list.
        ListWordS.Add(Lbl_FallenWord.gameObject);
        UpdateContent();
    }


    void CheckWordS()
    {
        //如果Content是沒有資料 就關閉
        if (string.IsNullOrEmpty(Content))
        {
            GlobalFunction.SetActiveCarefully(ListWordS[0], false);
            return;
        }
        //如果字數以載超過 就關閉多餘的lbl
        int cut = Content.Length - ListWordS.Count;
        if (cut <= 0)
        {
            for (int i = 0; i < ListWordS.Count; ++i)
            {
                if (i >= Content.Length)
                {
                    GlobalFunction.SetActiveCarefully(ListWordS[i], false);
                }
                else
                {
                    GlobalFunction.SetActiveCarefully(ListWordS[i], true);
                }
            }
        }
        //如果字數未載 就新增lbl
        else if (cut > 0)
        {
            for (int i = 0; i < Content.Length; ++i)
            {
                
                if (i >= ListWordS.Count)
                {
                    // A clone copies element 0's current state, including its TweenPosition.
                    GameObject obj = Instantiate(ListWordS[0]) as GameObject;
                    obj.transform.parent = Grid_FallenWord;
                    obj.transform.localScale = Vector3.one;
                    obj.name = i.ToString();
                    ListWordS.Add(obj);
                }
                else
                {
                    GlobalFunction.SetActiveCarefully(ListWordS[i], true);
                }
            }
        }         
    }


    void CheckSize()
    {
        if (string.IsNullOrEmpty(Content)) return;
        for (int i = 0; i < Content.Length; ++i)
        {
            
            // A WordGap of 0 makes the spacing equal to FontSize: with 28, character 2 sits at x =
            // 56.
            float Gap= WordGap!=0?WordGap:FontSize;
            
            ListWordS[i].transform.localScale = Vector3.one * FontSize;
            ListWordS[i].transform.localPosition = Vector3.right * i * Gap;
            ListWordS[i].GetComponent<UILabel>().text = Content[i].ToString();
        }
        // Shifts the grid left by half of Content.Length × FontSize, so 5 characters at 28 give x
        // = -70. This uses FontSize, not Gap.
        Grid_FallenWord.localPosition = Vector3.left * (Content.Length * FontSize / 2);
    }    

    void CheckTween()
    {
        for (int i = 0; i < ListWordS.Count; ++i)
        {
            TweenPosition TP = ListWordS[i].GetComponent<TweenPosition>();
            TP.style = Style;            
            TP.duration = Duration;
            // Character i starts FallenGap × i seconds late: with 0.5, character 3 waits 1.5 s.
            TP.delay = FallenGap * i;
            // to is read from the position CheckSize just set, so this must run after CheckSize;
            // the label is then moved up to from so the fall starts above its slot.
            TP.to = TP.transform.localPosition;
            TP.from = new Vector3(TP.to.x, FallHeight);
            TP.transform.localPosition = TP.from;
        }
    }

    public void UpdateContent()
    {
        CheckWordS();
        CheckSize();
        CheckTween();
    }

    public void Play()
    {
        for (int i = 0; i < ListWordS.Count; ++i)
        {
            // Reset first so a replay starts again from the top rather than from the end position.
            ListWordS[i].GetComponent<TweenPosition>().Reset();
            ListWordS[i].GetComponent<TweenPosition>().Play(true);
        }
    }
    void Start()
    {        
        Play();
    }
    void Update()
    {
        // Each flag is cleared before acting, so setting it once triggers exactly one run.
        if (UpdateData)
        {
            UpdateData = false;
            UpdateContent();
        }
        if (PlayAgain)
        {
            PlayAgain = false;
            Play();
        }
    }

}
