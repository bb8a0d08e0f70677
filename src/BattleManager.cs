/*
 * Runs one battle screen. On enable it resets pools and flags, then ReSpellList spawns the current
 * stage's monsters into enemy and shows one card per owned spell. SpellGrap takes bolts from
 * magicPools to the pointer, and LateUpdate keeps them there and aims them along the drag.
 * Releasing the mouse cancels them through ReleaseBolt, while moving the pointer above a line
 * fires them through TouchOut and marks the card used. An empty enemy list starts GenNext, or
 * shows the ending on stage 111. If no card is left unused and OnBolts is empty while enemies
 * remain, FailCheck shows the game-over panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using EZObjectPools;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;

public class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Souls earned in this battle only, reset on enable. The game-over panel shows this value, and
    /// the ad reward pays three times it.
    /// </summary>
    public int soul = 0;
    /// <summary>
    /// Shown as "N Kill" on the game-over panel and reset on enable.
    /// </summary>
    public int kill = 0;
    public Text soulLabel;
    private GameManager GM;
    /// <summary>
    /// Per-card flag, indexed like Cards and GM.MySpell_Lv. TouchOut sets it and ReSpellList clears
    /// it each stage. setglow indexes it by Cards.Count, so it must be at least that long.
    /// </summary>
    public bool[] isUsed;
    public List<GameObject> Cards = new List<GameObject>();
    public TextMesh Label;

    public EZObjectPool soulPool;
    public EZObjectPool hudpool;
    public GameObject EndPanel;
    public GameObject AdsBtn;
    /// <summary>
    /// Set once the ad reward arrives. It blocks ShowAds, hides AdsBtn in LateUpdate, and is reset
    /// on enable.
    /// </summary>
    private bool getreward=false;
    public Transform soulTarget;

    private void Awake()
    {
        GM = GameManager.Instance;
    }
    /// <summary>
    /// Takes a soul from soulPool at pos, waits 0.5 s, then flies it to soulTarget over 0.5 s. It
    /// credits n through AddSoul and hides the object again, so the credit lands about 1 s after
    /// the call.
    /// </summary>
    public void GenSoul(Vector3 pos, int n)
    {
        GameObject soul;
        soulPool.TryGetNextObject(pos, Quaternion.identity, out soul);
        soul.SetActive(true);
        soul.transform.DOMove(soulTarget.position, 0.5f).SetDelay(0.5f).OnComplete(()=> {
            AddSoul(n);
            soul.SetActive(false);
        });
    }
    /// <summary>
    /// Reset order matters: magic and monster pools are hidden before ReSpellList spawns new
    /// monsters. Reward is subscribed here and unsubscribed in OnDisable, so ad callbacks only
    /// count while the battle is active.
    /// </summary>
    private void OnEnable()
    {
        ThirdpartyManager.Instance.ShowBanner();
        getreward = false;
        CatchMagic = false;
        EventManager.TriggerEvent(MyEvent.Battle_Reset);
        for (int i=0;i< magicPools.Length; i++)
        {
            for (int j = 0; j < magicPools[i].ObjectList.Count; j++)
            {
                magicPools[i].ObjectList[j].SetActive(false);
            }
        }
        for (int j = 0; j < MonPool.ObjectList.Count; j++)
        {
            MonPool.ObjectList[j].SetActive(false);
        }
        overPanel.SetActive(false);
        isOver = false;
        isMaking = false;
        kill = 0;
        ReSpellList();
        // Zeroed after ReSpellList. ShowSoul then shows GM's total, not this battle's count.
        soul = 0;
        ShowSoul();
        EventManager.StartListening(MyEvent.Ad_Battle, Reward);
    }
    /// <summary>
    /// Offsets are drawn in a square of half-width range around pos and redrawn until at least
    /// range away. The text therefore lands between 1.2 and about 1.7 units from pos, the square's
    /// corner reach. type must be a valid dmgcolor index.
    /// </summary>
    public void GenHUD(string dmg, int type,Vector3 pos)
    {
        Vector3 realpos = Vector3.zero;
        float range = 1.2f;
        do
        {
            realpos = pos +
            new Vector3(UnityEngine.Random.Range(-range, range),
            UnityEngine.Random.Range(-range, range), 0);

        } while (Vector3.Distance(pos, realpos)<range);
        realpos.z = 0;
        GameObject hud;
        hudpool.TryGetNextObject(realpos, Quaternion.identity,out hud);
        hud.GetComponent<Text>().text = "-"+dmg;
        hud.GetComponent<Text>().color = dmgcolor[type];
        hud.transform.localScale = Vector3.one;
        // Stops the previous rise tween on this reused pooled object, so two upward moves do not
        // stack.
        hud.transform.DOKill();
        hud.SetActive(true);
         hud.transform.DOMoveY(2f, 2f).SetRelative();
    }
    private void OnDisable()
    {
        EventManager.StopListening(MyEvent.Ad_Battle, Reward);
            ThirdpartyManager.Instance.HideBanner();
    }
    
    public Color[] dmgcolor;

    /// <summary>
    /// True while bolts are held under the pointer; LateUpdate only steers them while it is set.
    /// </summary>
    public bool CatchMagic;
    public EZObjectPool MonPool;

    #region 몬스터 생성
    /// <summary>
    /// x comes from Random.Range(-500, 500) * 0.01, giving -5 to 4.99; y is the same plus offset,
    /// so offset 3.2 gives -1.8 to 8.19. z copies y, so depth follows height.
    /// </summary>
    private Vector3 ranpos(float offset)
    {
        Vector3 pos = Vector3.zero;
            pos.x = UnityEngine.Random.Range(-500, 500) * 0.01f;
            pos.y = UnityEngine.Random.Range(-500, 500) * 0.01f+offset;
            pos.z = pos.y;
      
        return pos;
    }
    #endregion
    #region
    private Vector3 bigsize = new Vector3(1.5f, 1.5f, 1f);
    private Vector3 midsize = new Vector3(1.2f, 1.2f, 1f);
    private Vector3 smallsize = new Vector3(0.7f, 0.7f, 1f);
    public bool isMaking = false;

    #endregion
    public GameObject lastboss;

    #region 스테이지와 몬스터 수
    /// <summary>
    /// Index of the held card, with 100 meaning none. SpellGrap compares against it so tapping the
    /// same card again toggles off.
    /// </summary>
    private int currentN = 100;
    #endregion

    #region 마법진
    /// <summary>
    /// currentbolt, magicT and magicR are parallel lists where the same index is the same bolt;
    /// they are filled together in SpellGrap and cleared together.
    /// </summary>
    private List<GameObject> currentbolt = new List<GameObject>();
    private List<Transform> magicT = new List<Transform>();
    private List<Rigidbody2D> magicR = new List<Rigidbody2D>();
    #endregion
    #region 고몹
    /// <summary>
    /// LateUpdate treats an empty list as the stage being cleared.
    /// </summary>
    public List<Transform> enemy = new List<Transform>();
    private Vector3 addposy = new Vector3(0, 1, 0);
    public SpriteRenderer stagebg1;
    public TextMesh stageLabel;
    /// <summary>
    /// FailCheck waits for this list to empty before declaring game over, so bolts still in flight
    /// can win the stage. ReSpellList deactivates and clears it.
    /// </summary>
    public List<GameObject> OnBolts = new List<GameObject>();
    #endregion

    #region UI 관련
    public SpriteRenderer gage1;
    public SpriteRenderer gage2;
    public Transform gaget;
    #endregion
    #region 마우스 위치

    private Vector3 mpos;
    private Vector3 angle;
    #endregion
    #region
    private Coroutine co;
    public CanvasGroup endcg;
    public GameObject fadeobj;
    public Image fadeimg;
    #endregion

    /// <summary>
    /// Requests the rewarded ad only if this battle has not been rewarded yet.
    /// </summary>
    public void ShowAds()
    {
        if (!getreward)
        {
            ThirdpartyManager.Instance.ShowRewardAd(RewardType.BattleSoul);
        }
    }

    /// <summary>
    /// Sets the flag at once and pays 0.5 s later. For soul 40, rewarddelay adds 120 more, on top
    /// of the 40 AddSoul already gave GM.
    /// </summary>
    void Reward()
    {
        getreward = true;     
        Invoke("rewarddelay",0.5f);
    }
    void rewarddelay()
    {
        GM.AddSoul(soul*3);
        GM.CheckSound();
    }
 
    private void ShowSoul()
    {
        soulLabel.text = GM.Soul.ToString("N0");
    }
    /// <summary>
    /// Adds to both the battle count and GM's total, then refreshes the label.
    /// </summary>
    public void AddSoul(int N)
    {
        soul += N;
        GM.AddSoul(N);
        ShowSoul();
    }
    /// <summary>
    /// Spawns the Big, Middle, then Small counts, each at ranpos(3.2). Size is assigned before
    /// activation and Init, scale is set per size, and each transform joins enemy.
    /// </summary>
    void GenMonster(MonType monN)
    {
        Debug.Log("생성 > 대 :" + monN.Big + " 중 :" + monN.Middle + " 소 :" + monN.Small);
        for(int i=0;i< monN.Big; i++)
        {
            GameObject mon;
            MonPool.TryGetNextObject(ranpos(3.2f), Quaternion.identity, out mon);
            mon.GetComponent<Monster>().Size = MonSize.Big;
            mon.SetActive(true);
            mon.GetComponent<Monster>().Init();
            mon.transform.localScale = bigsize;
            enemy.Add(mon.transform);
        }
        for (int i = 0; i < monN.Middle; i++)
        {
            GameObject mon;
            MonPool.TryGetNextObject(ranpos(3.2f), Quaternion.identity, out mon);
            mon.GetComponent<Monster>().Size = MonSize.Middle;
            mon.SetActive(true);
            mon.GetComponent<Monster>().Init();
            mon.transform.localScale = midsize;
            enemy.Add(mon.transform);
        }
        for (int i = 0; i < monN.Small; i++)
        {
            GameObject mon;
            MonPool.TryGetNextObject(ranpos(3.2f), Quaternion.identity, out mon);
            mon.GetComponent<Monster>().Size = MonSize.Small;
            mon.SetActive(true);
            mon.GetComponent<Monster>().Init();
            mon.transform.localScale = smallsize;
            enemy.Add(mon.transform);
        }
    }
    /// <summary>
    /// Indexed by the stage's last digit for stages up to 100, so it needs ten entries.
    /// </summary>
    public MonType[] StageMon;
    
    /// <summary>
    /// Rebuilds a stage. It hides the banner and gauge (alpha 0), clears OnBolts and enemy, and
    /// spawns monsters. It then shows the first MySpell_Lv.Count cards and clears isUsed.
    /// </summary>
    void ReSpellList()
    {
        stagebg1.transform.DOKill();
        stagebg1.transform.eulerAngles = Vector3.zero;
        stageLabel.text = GM.stage.ToString();
        Color transparent = Color.white;
        transparent.a = 0;
        stagebg1.color = transparent;
        stageLabel.color = transparent;
        gage1.color = transparent;
        gage2.color = transparent;
        for (int i=0;i<OnBolts.Count;i++)
        {
            OnBolts[i].SetActive(false);
        }
        OnBolts.Clear();
        enemy.Clear();
        // Stage 37 gives 7, so StageMon[7] is spawned.
        int stageDigit = GM.stage % 10;
  
        // Stage 111 also falls into the else branch. Digit 1 gives n = 5 and bignum = (int)(11 *
        // 0.3) = 3, so four Big and one Middle spawn besides the boss.
        if (GM.stage == 111)
        {
            lastboss.SetActive(true);
            lastboss.GetComponent<Monster>().Init();
            enemy.Add(lastboss.transform);
        }
        if (GM.stage <= 100)
        {
            Debug.Log(stageDigit);
            GenMonster(StageMon[stageDigit]);
        }
        else
        {
            // Indices up to bignum become Big, giving bignum + 1 Big capped at n. Stage 105: n =
            // 17 and bignum = 1, so 2 Big and 15 Middle. Stage 110: n = 2, so both Big. No
            // localScale is set here, unlike GenMonster.
            int bignum = 0;
            if (GM.stage>100)
            {
                bignum = (int)((GM.stage - 100) * 0.3f);
            }
            int n = stageDigit * 3 + 2;

            for (int i = 0; i < n; i++)
            {
                GameObject mon;
                MonPool.TryGetNextObject(ranpos(3.2f), Quaternion.identity, out mon);
                mon.GetComponent<Monster>().Size = MonSize.Middle;
                if (i <= bignum)
                {
                    mon.GetComponent<Monster>().Size = MonSize.Big;
                }
                mon.SetActive(true);
                mon.GetComponent<Monster>().Init();
                enemy.Add(mon.transform);
            }
        }

        for (int i=0;i<Cards.Count;i++)
        {
            Cards[i].SetActive(false);
        }
        for (int i = 0; i < Cards.Count; i++)
        {
            if (i < GM.MySpell_Lv.Count)
            {
                Cards[i].SetActive(true);
            }
        }
        
        for (int i = 0; i < isUsed.Length; i++)
        {
            isUsed[i] = false;
        }
        setglow();
    }
    /// <summary>
    /// Every card first goes to full alpha with its used marker hidden. Used cards are then dimmed
    /// to 0.5 with glow off and the marker shown.
    /// </summary>
    void setglow()
    {
        for(int i=0;i< Cards.Count; i++)
        {
            Cards[i].GetComponent<Spell>().cg.alpha = 1;
            Cards[i].GetComponent<Spell>().used.SetActive(false);
            if (isUsed[i])
            {
                Cards[i].GetComponent<Spell>().glows.enabled = false;
                Cards[i].GetComponent<Spell>().cg.alpha = 0.5f;
                Cards[i].GetComponent<Spell>().used.SetActive(true);
            }
        }
    }
    /// <summary>
    /// isMaking stays true until the end, so LateUpdate does not start this coroutine again on
    /// every frame the enemy list is empty.
    /// </summary>
    IEnumerator GenNext()
    {
        isMaking = true;
        gaget.DOKill();
        // The gauge sits at 0.056 per stage. At stage 10 it snaps to 0.56, and after the increment
        // it slides to 0.616 over 0.5 s.
        gaget.DOLocalMoveX(0.056f * GM.stage, 0);
        yield return new WaitForSeconds(1.5f);
        GM.RestSound();
        EventManager.TriggerEvent(MyEvent.Battle_Reset);
        for (int j = 0; j < MonPool.ObjectList.Count; j++)
        {
            MonPool.ObjectList[j].SetActive(false);
        }
        lastboss.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        stagebg1.transform.DOKill();
        stagebg1.transform.eulerAngles = Vector3.zero;
        stagebg1.transform.DORotate(new Vector3(0, 0, 90), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InCubic);
        float alpha = 0;
        Color fadeColor = Color.white;
        fadeColor.a = alpha;
        GM.stage++;
        stageLabel.text = GM.stage.ToString();
        gaget.DOLocalMoveX(0.056f * GM.stage, 0.5f).SetDelay(0.1f);
        // Alpha rises 0.05 per physics step, about 20 steps, holds 0.5 s, then falls the same way
        // before ReSpellList builds the new stage.
        while (alpha < 1)
        {
            alpha += 0.05f;
            fadeColor.a = alpha;
            stagebg1.color = fadeColor;
            stageLabel.color = fadeColor;
            gage1.color = fadeColor;
            gage2.color = fadeColor;
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(0.5f);
        while (alpha > 0)
        {
            alpha -= 0.05f;
            fadeColor.a = alpha;
            stagebg1.color = fadeColor;
            stageLabel.color = fadeColor;
            gage1.color = fadeColor;
            gage2.color = fadeColor;
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(0.1f);
        ReSpellList();
        isMaking = false;
    }

    /// <summary>
    /// Does nothing for a used card. It clears the held lists first, so the previous hold's
    /// references are dropped.
    /// </summary>
    public void SpellGrap(int N)
    {
        currentbolt.Clear();
        magicT.Clear();
        magicR.Clear();
        if (!isUsed[N])
        {

            if (N==currentN)
            {
                setglow();
                currentN = 100;
            }
            else
            {
                currentN = N;
                mpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // magicMake is rebuilt each pass, but the result is the same because currentN does
                // not change inside the loop.
                for (int i = 0; i < magicMake().Count; i++)
                {
                    GameObject bolt;
                    magicPools[magicMake()[i]].TryGetNextObject(mpos, Quaternion.identity, out bolt);
                    bolt.SetActive(true);
                    currentbolt.Add(bolt);
                }
                int mpow = GM.MySpell_Lv[currentN];
                // Level times 1.1 is split evenly and truncated. Level 10 with two pools gives
                // (int)(11 / 2) = 5 per bolt; one pool gives 11.
                int boltDamage = (int)(mpow * 1.1f / currentbolt.Count);
                for (int i = 0; i < currentbolt.Count; i++)
                {
                    currentbolt[i].GetComponent<Bolt>().init(boltDamage);
                    magicT.Add(currentbolt[i].transform);
                    magicR.Add(currentbolt[i].GetComponent<Rigidbody2D>());
                }
                CatchMagic = true;
                // Every card is dimmed, used ones are marked, then card N alone is restored to
                // full alpha.
                for (int i = 0; i < Cards.Count; i++)
                {
                    Cards[i].GetComponent<Spell>().cg.alpha = 0.5f;
                    Cards[i].GetComponent<Spell>().used.SetActive(false);
                    if (isUsed[i])
                    {
                        Cards[i].GetComponent<Spell>().glows.enabled = false;
                        Cards[i].GetComponent<Spell>().cg.alpha = 0.5f;
                        Cards[i].GetComponent<Spell>().used.SetActive(true);
                    }
                }
                Cards[N].GetComponent<Spell>().cg.alpha = 1;
            }
        }
    }
    /// <summary>
    /// Maps a spell type to pool indices. 0–4 map to that single pool and 5 maps to all five. 6–15
    /// map to the ten distinct pairs of 0–4 in order, and any other value gives an empty list.
    /// </summary>
    private List<int> magicMake()
    {
        List<int> list = new List<int>();
        int magicType = GM.MySpell_Type[currentN];
        switch (magicType)
        {
            case 5:
                list.Add(0);
                list.Add(1);
                list.Add(2);
                list.Add(3);
                list.Add(4);
                break;
            case 6:
                list.Add(0);
                list.Add(1);
                break;
            case 7:
                list.Add(0);
                list.Add(2);
                break;
            case 8:
                list.Add(0);
                list.Add(3);
                break;
            case 9:
                list.Add(0);
                list.Add(4);
                break;
            case 10:
                list.Add(1);
                list.Add(2);
                break;
            case 11:
                list.Add(1);
                list.Add(3);
                break;
            case 12:
                list.Add(1);
                list.Add(4);
                break;
            case 13:
                list.Add(2);
                list.Add(3);
                break;
            case 14:
                list.Add(2);
                list.Add(4);
                break;
            case 15:
                list.Add(3);
                list.Add(4);
                break;
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                list.Add(magicType);
                break;
        }

        return list;
    }
    /// <summary>
    /// From() fades fadeimg in from alpha 0 to its set alpha over 1 s, then loads the "first"
    /// scene.
    /// </summary>
    public void goFirst()
    {
        fadeobj.SetActive(true);
        fadeimg.DOFade(0,1).From().OnComplete(()=> {
            SceneManager.LoadScene("first");
        });
    }
    private void LateUpdate()
    {
        AdsBtn.SetActive(!getreward);
        // On stage 111, isMaking stays true, so the ending fades in only once, records TopStage
        // 111 and reports it.
        if (enemy.Count <= 0&&!isMaking)
        { 
            Debug.Log("적 없음");
            if (GM.stage == 111)
            {
                isMaking = true;
                Debug.Log("엔딩");
                EndPanel.SetActive(true);
                endcg.DOKill();
                endcg.alpha = 0;
                endcg.DOFade(1, 1).SetDelay(2f);
                GM.TopStage = 111;
                ThirdpartyManager.Instance.ReportLeaderBoardScore(GM.TopStage);
            }
            else
            {
                co = StartCoroutine(GenNext());
            }
        }
        if (!isOver)
        {
            FailCheck();
        }

            Label.text = GM.stage.ToString();
        
        // Bolts sit one unit above the pointer. The TouchOut test subtracts addposy again, so the
        // -4.2 line applies to the pointer itself.
        mpos = Camera.main.ScreenToWorldPoint(Input.mousePosition)+addposy;
        if (magicT.Count > 0 && CatchMagic)
        {
            // dragFrom is resampled about every 0.01 s while dragTo follows the pointer, so the
            // angle tracks the recent drag direction.
            if (sampleTime > 0.01f)
            {
                sampleTime = 0;
                dragFrom = Input.mousePosition;
            }
            else
            {
                sampleTime += Time.deltaTime;
                dragTo = Input.mousePosition;
            }
            angle= SeeAngle(dragFrom, dragTo);
            for (int i = 0; i < magicT.Count; i++)
            {
                magicT[i].position = mpos;
                // Rotation only follows drags whose angle is strictly between 0 and 180, which are
                // upward; otherwise the last aim is kept. Zeroing velocity stops physics from
                // drifting held bolts.
                if (dragFrom!=dragTo&&angle.z > 0 && angle.z < 180)
                {
                    magicT[i].eulerAngles = angle;
                }
                magicR[i].velocity = Vector3.zero;
            }
            // Releasing the mouse cancels the hold; only crossing the y line fires.
            if (Input.GetMouseButtonUp(0))
            {
                ReleaseBolt();
            }
            if (mpos.y - addposy.y > -4.2f)
            {
                TouchOut();
            }
        }
        
    }
    /// <summary>
    /// Runs only while enemies remain. It counts unused cards among owned spells, and with none
    /// left and OnBolts empty it sets isOver so the panel shows once.
    /// </summary>
    void FailCheck()
    {
        unusedSpells = 0;
        if (enemy.Count > 0)
        {
            for (int i = 0; i < GM.MySpell_Lv.Count; i++)
            {
                if (!isUsed[i])
                {
                    unusedSpells++;
                }
            }
            if (unusedSpells == 0&&OnBolts.Count<=0)
            {
                isOver = true;
                Debug.Log("게임오버");
                ShowOver();
            }
        }
    }
    int unusedSpells;
    public Text overStage;
    public Text overKill;
    public Text overSoul;
    public Text overbonusSoul;
    public CanvasGroup overcg;
    public Text BestStage;
    public popup_battleSelect bs;
    public GameObject overPanel;
    bool isOver;
    /// <summary>
    /// Fills and fades in the game-over panel, with the bonus line showing three times soul. On a
    /// new record, BestStage holds the old value for 1 s, then pops from 1.5 to 1 with the new
    /// value. TopStage is reported either way.
    /// </summary>
    void ShowOver()
    {
        BestStage.transform.DOKill();
        BestStage.transform.localScale = Vector3.one;
        BestStage.text = GM.TopStage.ToString();
            overcg.DOKill();
        overcg.alpha = 0;
        overcg.DOFade(1, 1);
        overStage.text = GM.stage.ToString();
        overKill.text = kill + " Kill";
        overSoul.text = soul.ToString("N0");
        overbonusSoul.text = (soul * 3).ToString("N0");
        overPanel.SetActive(true);
        if (GM.TopStage < GM.stage)
        {
            GM.TopStage = GM.stage;
            BestStage.transform.DOScale(Vector3.one, 1).From().OnComplete(()=> {
                BestStage.transform.DOScale(Vector3.one * 1.5f, 0.5f).From().SetEase(Ease.OutBack);
                BestStage.text = GM.TopStage.ToString();
            });
        }
        ThirdpartyManager.Instance.ReportLeaderBoardScore(GM.TopStage);
    }
    public void SoulBonusAD()
    {
    }
    /// <summary>
    /// Marks the card used and launches each bolt along its right axis at 20 units per second. It
    /// then drops the references so LateUpdate stops steering them.
    /// </summary>
    public void TouchOut()
    {
        if (CatchMagic)
        {
            isUsed[currentN] = true;
            for (int i = 0; i < magicT.Count; i++)
            {
                magicR[i].velocity = magicT[i].right * 20f;
            }
            CatchMagic = false;
            Debug.Log("발사");
            currentbolt.Clear();
            magicT.Clear();
            magicR.Clear();
            setglow();
        }
    }
    /// <summary>
    /// Hides the held bolts and resets currentN; the card stays unused and can be grabbed again.
    /// </summary>
    private void ReleaseBolt()
    {
        Debug.Log("취소");
        CatchMagic = false;
        for (int i = 0; i < currentbolt.Count; i++)
        {
            currentbolt[i].SetActive(false);
        }
        currentbolt.Clear();
        magicT.Clear();
        magicR.Clear();
        setglow();
        currentN = 100;
    }
    /// <summary>
    /// Screen-space drag to a z angle in degrees: a drag of (0,10) gives 90, straight up, and
    /// (10,10) gives 45.
    /// </summary>
    private Vector3 SeeAngle(Vector3 vStart, Vector3 vEnd)
    {

        Vector2 vDir = vEnd - vStart;
        Vector3 vAngle = Vector3.zero;
        vAngle.z = Mathf.Atan2(vDir.y, vDir.x) * Mathf.Rad2Deg;
        return vAngle;

    }
    #region 마법 불러오기
    public EZObjectPool[] magicPools;
    #endregion
    /// <summary>
    /// Time since dragFrom was last resampled.
    /// </summary>
    private float sampleTime;
    private Vector3 dragFrom;
    private Vector3 dragTo;
}
/// <summary>
/// Monster counts by size for one StageMon entry; Serializable so it can be set in the inspector.
/// </summary>
[Serializable]
public class MonType {
    public int Big;
    public int Middle;
    public int Small;
}
