/*
 * Runs a stage-select screen with a five-bar league menu, a ten-icon grid per league, a match
 * dialog, a score list and stamina and bonus pop-ups. Awake wires most buttons and animation
 * callbacks and paints the starting state from the cleared-stage counter in DB.instance.
 * Navigation runs from the menu to the icons (toStageIcons), then to the dialog (toDialog), then
 * to ToGame, and toStageMenu and IsBackWork step back. Each transition assigns a
 * SelectFrameEventReceiver callback before playing the animation that fires it. The current league
 * is not stored; it is read back from whichever stageIcons or stageBgs object is active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectGame : MonoBehaviour
{
    /// <summary>
    /// Select component on the same GameObject, fetched in Awake; it plays sound effects, refreshes
    /// the coin header, adds stamina and changes scene.
    /// </summary>
    Select selectMain;

    [SerializeField] GameObject blackBg;
    [SerializeField] Animator blackBgAnimator;
    [SerializeField] SelectFrameEventReceiver blackBgEventReceiver;

    /// <summary>
    /// Indexed by 0-based league. ToGame reads the active index back as the chosen league, so only
    /// one should be active at a time.
    /// </summary>
    [SerializeField] GameObject[] stageBgs;

    [SerializeField] GameObject stageMenu;
    [SerializeField] Animator stageMenuAnimator;
    [SerializeField] SelectFrameEventReceiver stageMenuEventReceiver;
    [SerializeField] Button[] btnMenuBars;
    [SerializeField] GameObject nowBar;
    [SerializeField] Animator nowBarAnimator;
    [SerializeField] Text[] txBarPlds;
    [SerializeField] Text[] txBarRanks;
    [SerializeField] GameObject[] goBarStars;


    [SerializeField] GameObject stageIconsBg;
    [SerializeField] Animator stageIconsBgAnimator;
    [SerializeField] SelectFrameEventReceiver stageIconsBgEventReceiver;
    [SerializeField] GameObject[] stageIcons;
    [SerializeField] Animator[] stageIconsAnimator;
    [SerializeField] SelectFrameEventReceiver[] stageIconsEventReceiver;
    [SerializeField] Button[] btnIconsFirst;
    [SerializeField] Button[] btnIconsSecond;
    [SerializeField] Button[] btnIconsSemi;
    [SerializeField] Button[] btnIconsFinal;
    [SerializeField] Button[] btnIconsExtra;
    [SerializeField] Button btnBack;
    [SerializeField] Button btnScore;
    [SerializeField] RectTransform waku;
    [SerializeField] Animator wakuAnimator;
    /// <summary>
    /// Indexed by stage within a league (0–9); gives the anchored position where the waku frame
    /// sits over that icon.
    /// </summary>
    [SerializeField] Vector3[] iconPositions;
    /// <summary>
    /// Indexed by global stage index, league times ten plus stage (0–49).
    /// </summary>
    [SerializeField] Star[] iconStars;
    [SerializeField] Image[] imgTrf;
    [SerializeField] GameObject[] upStar;

    [SerializeField] GameObject dialog;
    [SerializeField] Animator dialogAnimator;
    [SerializeField] SelectFrameEventReceiver dialogEventReceiver;
    [SerializeField] Button btnStartGame;
    [SerializeField] GameObject waitLabel;
    [SerializeField] Text txTimeWait;
    [SerializeField] Button btnEndDialog;
    [SerializeField] RankList list;
    [SerializeField] Image imgDialogEmbAlly;
    [SerializeField] Image imgDialogEmbEnemy;
    [SerializeField] Image imgDialogUniAlly;
    [SerializeField] Image imgDialogUniEnemy;
    [SerializeField] Text txDialogLeagueName;
    [SerializeField] Text txDialogTNameEnemy;
    [SerializeField] Text txDialogRankAlly;
    [SerializeField] Text txDialogRankEnemy;
    [SerializeField] Button btnStaminaAdd;
    [SerializeField] GameObject popStaminaAdd;
    [SerializeField] Text txPopStaminaAdd;
    [SerializeField] Button btnStaminaOk;
    [SerializeField] Button btnStaminaCancel;
    [SerializeField] GameObject popLoginBonus;
    [SerializeField] Button btnLoginBonusOk;
    [SerializeField] GameObject popAllClear;
    [SerializeField] Button btnAllClearOk;

    [SerializeField] GameObject scoreList;
    [SerializeField] Animator scoreListAnimator;
    [SerializeField] SelectFrameEventReceiver scoreListEventReceiver;
    [SerializeField] Text[] stageNums_sc;
    [SerializeField] Text[] scores_sc;
    [SerializeField] Image[] embs_sc;
    [SerializeField] Text starNum_sc;
    [SerializeField] Image imgTrf_sc;
    [SerializeField] RankList list_sc;
    [SerializeField] Button btnEndScoreList;

    /// <summary>
    /// Star totals per 0-based league, filled by setIconStars. A value of 30 counts as full and
    /// shows the upStar and bar star badges.
    /// </summary>
    int[] leagueStars;

    void Awake()
    {
        selectMain = GetComponent<Select>();
        list.PrepareList();
        list_sc.PrepareList();
        btnStartGame.onClick.AddListener(ToGame);
        btnEndDialog.onClick.AddListener(() => { dialog.SetActive(false); });
        btnEndScoreList.onClick.AddListener(() => { scoreList.SetActive(false); });

        // The index is copied into leagueIndex so each lambda captures its own value. Capturing
        // the loop variable would give every handler the final value 5.
        for (int i = 0; i < 5; i++)
        {
            int leagueIndex = i;
            btnMenuBars[i].onClick.AddListener(() => { toStageIcons(leagueIndex); });
        }
        btnBack.onClick.AddListener(() => { toStageMenu(); });
        btnScore.onClick.AddListener(() => { toScoreList(); });
        btnStaminaAdd.onClick.AddListener(() => { selectMain.PlaySE(0); popStaminaAdd.SetActive(true); });
        btnStaminaCancel.onClick.AddListener(() => { popStaminaAdd.SetActive(false); });
        btnStaminaOk.onClick.AddListener(exeAddStamina);

        // The copy gives each closure its own stage index. The five button arrays pass 1-based
        // league numbers with a 0-based stage index.
        for (int i = 0; i < 10; i++)
        {
            int stageId = i;
            btnIconsFirst[i].onClick.AddListener(() => { toDialog(1, stageId); });
            btnIconsSecond[i].onClick.AddListener(() => { toDialog(2, stageId); });
            btnIconsSemi[i].onClick.AddListener(() => { toDialog(3, stageId); });
            btnIconsFinal[i].onClick.AddListener(() => { toDialog(4, stageId); });
            btnIconsExtra[i].onClick.AddListener(() => { toDialog(5, stageId); });
        }
        
        // On the impact frame the animator is stopped, which freezes the dialog there; EndMotion
        // hides it once the closing motion finishes.
        dialogEventReceiver.Impact = () =>
        {
            dialogAnimator.Stop();
        };
        dialogEventReceiver.EndMotion = () =>
        {
            dialog.SetActive(false);
        };

        
        scoreListEventReceiver.Impact = () =>
        {
            scoreListAnimator.Stop();
        };
        scoreListEventReceiver.EndMotion = () =>
        {
            scoreList.SetActive(false);
        };

        //セレクト画面初期状態の各色設定
        setLockIcons();
        // setIconStars must run before setMenuPldRank, because setMenuPldRank reads leagueStars.
        setIconStars();
        setMenuPldRank();
        setCoinNumStaminaAdd();

        //ステージ解放状況に応じた背景色
        int leagueId = getCleardStageIdTemp() / 10;
        // Uses the adjusted counter. For example, 23 gives league 2, so stageBgs[2] replaces
        // stageBgs[0]. League 0 needs no change, and 5 (every league finished) keeps background 0.
        if (leagueId > 0 && leagueId < 5)
        {
            stageBgs[0].SetActive(false);
            stageBgs[leagueId].SetActive(true);
        }


        //ボーナスポップアップ
        stageMenuEventReceiver.EndInMotion = () =>
        {
            //現在リーグを矢印で表示
            if (leagueId < 5)
            {
                // Index 5 has no bar, so a finished game points the arrow at the first bar.
                nowBar.transform.position = btnMenuBars[leagueId].transform.position;
            }
            else
            {
                nowBar.transform.position = btnMenuBars[0].transform.position;
            }
            nowBar.SetActive(true);

            // At most one pop-up is shown. The all-clear check runs only when leagueId is 5, and
            // the login-bonus check is skipped when the all-clear pop-up appeared.
            bool isBonusPopUp = false;
            if (leagueId == 5 && DB.instance.IsAllClearBonus(1000))
            {
                popAllClear.SetActive(true);
                btnAllClearOk.onClick.AddListener(() =>
                {
                    popAllClear.SetActive(false);
                    selectMain.PlaySE(2);
                    selectMain.SyncCoinHeader();
                });
                isBonusPopUp = true;
            }
            if (!isBonusPopUp && DB.instance.IsLoginBonus(30))
            {
                setCoinNumStaminaAdd();
                popLoginBonus.SetActive(true);
                btnLoginBonusOk.onClick.AddListener(() =>
                {
                    popLoginBonus.SetActive(false);
                    selectMain.PlaySE(2);
                    selectMain.SyncCoinHeader();
                });
            }

            // The handler replaces itself, so the arrow placement and bonus checks run only after
            // the first menu_in. Later returns to the menu only re-show the arrow that hideNowBar
            // hid.
            stageMenuEventReceiver.EndInMotion = () =>
            {
                nowBar.SetActive(true);
            };
        };
    }

    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Refreshes the countdown only while both the dialog and the wait label are visible. toDialog
    /// calls it once right after opening the dialog.
    /// </summary>
    public void updateDialogStamina() {
        if (dialog.activeSelf)
        {
            if (waitLabel.activeSelf) {
            System.DateTime start = DB.instance.StartRecover;

            // Subtract gives now minus the deadline (StartRecover plus 30 minutes), and Negate
            // flips it to the time left. Example: StartRecover 10:00 and now 10:12:30 give 17:30.
            TimeSpan ts = DateTime.Now.Subtract(start.AddMinutes(30)).Negate();
            txTimeWait.text = string.Format("{0:00}", ts.Minutes) + ":" + string.Format("{0:00}", ts.Seconds);
            // Only the minute and second parts are compared, so the swap to the start button
            // happens during the second in which both read zero.
            if (ts.Minutes == 0 && ts.Seconds == 0)
            {//タイマーが00になったらスタミナメーターと待ちボタンを切り替える
                if (waitLabel.gameObject.activeSelf)
                {
                    btnStartGame.gameObject.SetActive(true);
                    waitLabel.gameObject.SetActive(false);
                }
            }
        }
        }
    }


    /// <summary>
    /// Playing menu_in makes stageMenuEventReceiver fire EndInMotion, which is the arrow and bonus
    /// handler assigned in Awake.
    /// </summary>
    public void StageMenuIn()
    {
        stageMenuAnimator.Play("menu_in");
    }

    /// <summary>
    /// leagueNum is 0-based. Callbacks are set first, and the menu_out animation at the end starts
    /// the chain: the menu hides, the icon page animates in, and then the waku frame is placed.
    /// </summary>
    private void toStageIcons(int leagueNum) {

        // When this league's background is already showing, the black fade and the background swap
        // are skipped.
        if (!stageBgs[leagueNum].activeSelf)
        {//現在のリーグのページ以下２つの処理を行わない
            blackBg.SetActive(true);
            blackBgEventReceiver.EndInMotion = () => {
                for (int i = 0; i < 5; i++)
                {
                    if (i == leagueNum) stageBgs[i].SetActive(true);
                    else stageBgs[i].SetActive(false);
                }
            };

            blackBgEventReceiver.EndOutMotion = () =>
            {
                blackBg.SetActive(false);
            };
        }

        // Runs when menu_out ends. It swaps the menu for the chosen league's icon page and starts
        // both in-animations; the page-background animation later fires EndInMotion.
        stageMenuEventReceiver.EndOutMotion = () => {
            stageMenu.SetActive(false);
            stageIconsBg.SetActive(true);
            stageIcons[leagueNum].SetActive(true);

            stageIconsBgAnimator.Play("iconsBG_in");
            stageIconsAnimator[leagueNum].Play("icons_in");
        };

        stageIconsBgEventReceiver.EndInMotion = () =>
        {
            //クリアしたステージまでのトロフィーのみ枠をつける
            int tempClearedStageId = getCleardStageIdTemp();
            int tempLeagueId = tempClearedStageId / 10;
            int tempStageId = tempClearedStageId % 10;
            // The frame appears only in the league that holds the adjusted counter. For example,
            // 23 gives league 2 and stage 3, so in league 2 the frame moves to iconPositions[3].
            if (tempLeagueId == leagueNum)
            {
                waku.anchoredPosition3D = iconPositions[tempStageId];

                waku.gameObject.SetActive(true);
            }
        };

        // Default trophy sprites. They are replaced below only when the league is finished and the
        // ranking is 1, 2 or 3.
        imgTrf[leagueNum].sprite = Resources.Load<Sprite>("texture/ui/trfw");

        imgTrf_sc.sprite = Resources.Load<Sprite>("texture/ui/trfgr");

        int tempCleardStageId = DB.instance.CleardStageId;
        // Uses the raw counter. League leagueNum counts as finished at (leagueNum+1)*10 or more;
        // for example, league 1 needs 20.
        if (tempCleardStageId >= (leagueNum + 1) * 10)
        {
            upStar[leagueNum].SetActive(leagueStars[leagueNum] == 30);
            list_sc.SetList(leagueNum + 1, 10);
            // GetRank returns text, and int.Parse throws a FormatException if it is not a whole
            // number.
            int rank = int.Parse(list_sc.GetRank("FGD FC"));
            if (rank == 1)
            {
                Sprite trf = Resources.Load<Sprite>("texture/ui/trfg");
                imgTrf_sc.sprite = trf;
                imgTrf[leagueNum].sprite = trf;
            }
            else if (rank == 2)
            {
                Sprite trf = Resources.Load<Sprite>("texture/ui/trfs");
                imgTrf_sc.sprite = trf;
                imgTrf[leagueNum].sprite = trf;
            }
            else if (rank == 3)
            {
                Sprite trf = Resources.Load<Sprite>("texture/ui/trfb");
                imgTrf_sc.sprite = trf;
                imgTrf[leagueNum].sprite = trf;
            }
        }

        nowBar.transform.position = btnMenuBars[leagueNum].transform.position;
        // Jumps the blink animation to 99% and hides the arrow 0.1 s later. Invoke finds
        // hideNowBar by its string name, so renaming the method breaks the hide.
        nowBarAnimator.Play("tenmetu", -1, 0.99f);
        Invoke("hideNowBar", 0.1f);
        stageMenuAnimator.Play("menu_out");

        selectMain.PlaySE(1);

    }
    void hideNowBar()
    {
        nowBar.SetActive(false);
    }
    private void toStageMenu()
    {

        // The last active icon page wins, and if none is active the league defaults to 0.
        int currentLeagueNum = 0;
        for (int i = 0; i < 5; i++)
        {
            if (stageIcons[i].activeSelf) currentLeagueNum = i;
        }

        // Runs after the icon background's out-animation. It restores the menu, and its menu_in
        // re-shows the arrow through the replaced EndInMotion handler.
        stageIconsBgEventReceiver.EndOutMotion = () => {
            stageMenu.SetActive(true);
            stageIcons[currentLeagueNum].SetActive(false);
            stageIconsBg.SetActive(false);
            stageMenuAnimator.Play("menu_in");
        };

        // Jumps the frame's animation to 90% before hideWaku deactivates it 0.1 s later; the
        // hideWaku name in Invoke must match the method.
        wakuAnimator.Play("scalealpha_icon", -1, 0.9f);

        Invoke("hideWaku", 0.1f);
        stageIconsBgAnimator.Play("iconsBG_out");
        stageIconsAnimator[currentLeagueNum].Play("icons_out");

        selectMain.PlaySE(1);
    }

    void hideWaku()
    {
        waku.gameObject.SetActive(false);
    }

    private void toScoreList()
    {

        int currentLeagueNum = 0;
        for (int i = 0; i < 5; i++)
        {
            if (stageIcons[i].activeSelf) currentLeagueNum = i;
        }

        // Stages cleared inside this league, clamped to 0–10. Example: counter 23 in league 2
        // gives 3, so stages 21–23 show scores, stage 24 shows its emblem with dashes, and the
        // rest show locks.
        int clearedInLeague = DB.instance.CleardStageId - currentLeagueNum * 10;
        if (clearedInLeague > 10) clearedInLeague = 10;
        else if (clearedInLeague < 0) clearedInLeague = 0;
        list_sc.SetList(currentLeagueNum + 1, clearedInLeague);
        for (int i = 0; i < 10; i++)
        {
            string stageNum = (currentLeagueNum * 10 + i + 1).ToString();
            stageNums_sc[i].text = stageNum;
            // The row at index clearedInLeague is the next playable stage, so its emblem shows
            // without a score. With the clamp at 10 this case never occurs, because i stops at 9.
            if (i <= clearedInLeague)
            {
                embs_sc[i].sprite = Resources.Load<Sprite>("texture/emblem/emblem_" + stageNum);
                if (i < clearedInLeague)
                {
                    scores_sc[i].text = DB.instance.GetScoreText(int.Parse(stageNum));
                }
                else
                {
                    scores_sc[i].text = "- - -";
                }
            }
            else
            {
                embs_sc[i].sprite = Resources.Load<Sprite>("texture/ui/imgLock");
                scores_sc[i].text = "- - -";
            }
        }
        starNum_sc.text = leagueStars[currentLeagueNum] + " / " + "30";
        scoreList.SetActive(true);
    }

    private void toDialog(int leagueId, int stageId)
    {
        // stageNo starts as a 0-based global index and is checked against the adjusted counter, so
        // an icon beyond the playable stage does nothing. Example: league 3 and stage 4 give 24;
        // that passes against 24 or more and then becomes 25.
        int stageNo = (leagueId - 1) * 10 + stageId;
        //意図しないボタン表示時
        if (stageNo > getCleardStageIdTemp())
        {
            return;
        }
        // list receives the 0-based stage index before stageNo is incremented.
        list.SetList(leagueId, stageId);
        // After this increment stageNo is the 1-based stage number used for the team, enemy and
        // emblem lookups and stored as SelectedStageId.
        stageNo++;
        if (leagueId == 1) txDialogLeagueName.text = "FIRST QUALIFYING LEAGUE";
        else if (leagueId == 2) txDialogLeagueName.text = "SECOND QUALIFYING LEAGUE";
        else if (leagueId == 3) txDialogLeagueName.text = "THIRD QUALIFYING LEAGUE";
        else if (leagueId == 4) txDialogLeagueName.text = "SEMIFINAL LEAGUE";
        else if (leagueId == 5) txDialogLeagueName.text = "FINAL LEAGUE";

        TeamInfo tmpTeamInfo = DB.instance.GetTeamInfo(stageNo);

        imgDialogEmbAlly.sprite = Resources.Load<Sprite>("texture/emblem/emblem_0_" + DB.instance.CurrentColor);
        imgDialogEmbEnemy.sprite = Resources.Load<Sprite>("texture/emblem/emblem_" + stageNo);

        imgDialogUniAlly.sprite = Resources.Load<Sprite>("texture/ui/uiuni_0_" + DB.instance.CurrentColor);
        imgDialogUniEnemy.sprite = Resources.Load<Sprite>("texture/ui/uiuni_" + tmpTeamInfo.color);

        // Substring(0, 3) throws if the team name is shorter than three characters.
        txDialogTNameEnemy.text = tmpTeamInfo.name.Substring(0, 3);
        list.SetLowBg(tmpTeamInfo.name);


        float rankAlly = 0.0f;
        // The ally rating sums shoot, physical and speed over each starting member.
        foreach (int pos in DB.instance.StartMembers)
        {

            PlayerMaster p = DB.instance.GetPlayerMasterInfo(pos);
            rankAlly += p.shoot + p.physical + p.speed;


        }

        txDialogRankAlly.text = Mathf.RoundToInt(rankAlly).ToString();

        float rankEnemy = 0.0f;
        PlayerMaster pm = DB.instance.GetEnemyMasterInfo(stageNo);
        // The enemy rating comes from one master record, with each stat multiplied by 5.
        rankEnemy = pm.shoot * 5 + pm.physical * 5 + pm.speed * 5;
        txDialogRankEnemy.text = Mathf.RoundToInt(rankEnemy).ToString();

        DB.instance.SelectedStageId = stageNo;

        // With no stamina, the countdown takes the place of the start button. updateDialogStamina
        // is called once the dialog and wait label are shown, so the timer text is filled in.
        if (DB.instance.CurrentStamina == 0)
        {
            btnStartGame.gameObject.SetActive(false);
            waitLabel.gameObject.SetActive(true);
        }
        else {
            btnStartGame.gameObject.SetActive(true);
            waitLabel.gameObject.SetActive(false);
        }

        dialog.SetActive(true);
        updateDialogStamina();
    }
    void exeAddStamina()
    {
        // The price is read back from the pop-up text written by setCoinNumStaminaAdd, so that
        // text must stay a plain integer.
        int price = int.Parse(txPopStaminaAdd.text);
        int coin = DB.instance.CurrentCoin;
        // When coins are short, the pop-up closes and selectMain reports the shortfall along with
        // the price.
        if (coin < price)
        {
            popStaminaAdd.SetActive(false);
            selectMain.showNotCoin(price);
        }
        else
        {
            selectMain.PlaySE(2);
            selectMain.addStamina(5, true);
            popStaminaAdd.SetActive(false);
            DB.instance.AddCoin(-1 * price);
            selectMain.SyncCoinHeader();
            // Recomputes the price shown for the next purchase, then swaps the wait label for the
            // start button so the open dialog can start a match.
            setCoinNumStaminaAdd();
            btnStartGame.gameObject.SetActive(true);
            waitLabel.gameObject.SetActive(false);
        }
    }

    void ToGame()
    {
        dialogAnimator.Play("fade_dialog", -1, 0.7f);
        // The league comes from the last active stage background, 0-based, defaulting to 0.
        int i = 0;
        for (int j = 0; j < 5; j++)
        {
            if (stageBgs[j].activeSelf) i = j;
        }
        selectMain.ToGameScene(i);
    }

    /// <summary>
    /// Closes the topmost open layer in a fixed order: stamina pop-up, dialog, score list, then
    /// icon page. It returns true when it handled the back action and false when none of these is
    /// open.
    /// </summary>
    public bool IsBackWork ()
    {
        if (popStaminaAdd.activeSelf)
        {
            popStaminaAdd.SetActive(false);
            return true;
        }
        else if (dialog.activeSelf)
        {
            dialog.SetActive(false);
            return true;
        }
        else if (scoreList.activeSelf)
        {
            scoreList.SetActive(false);
            return true;
        }
        else if (stageIconsBg.activeSelf)
        {
            toStageMenu();
            return true;
        }
        return false;
    }



    /// <summary>
    /// Removes the lock overlay from each icon up to and including the adjusted counter. Example:
    /// 23 unlocks all of leagues 0 and 1 plus icons 0–3 of league 2.
    /// </summary>
    void setLockIcons()
    {
        int tempCleardStageId = getCleardStageIdTemp();
        int tempLeagueId = tempCleardStageId / 10;
        int tempStageId = tempCleardStageId % 10;
        for (int i = 0; i < 5; i++)
        {
            if (i > tempLeagueId) break;

            for (int j = 0; j < 10; j++)
            {
                // The break happens only past tempStageId, so the next unplayed stage is unlocked
                // too.
                if (i == tempLeagueId && j > tempStageId) break;
                if (j == 0)
                {
                    // Child paths depend on the icon names "Button" and "Button (j)". If a name
                    // changes, Find returns null and the SetActive call throws.
                    stageIcons[i].transform.Find("Button/lock").gameObject.SetActive(false);
                }
                else
                {
                    stageIcons[i].transform.Find("Button (" + j + ")/lock").gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// The base price rises by 10 for each league reached by the adjusted counter, from 40 to 80,
    /// and is multiplied by the purchase count plus one. Example: counter 23 with two earlier
    /// purchases gives 60 × 3 = 180.
    /// </summary>
    void setCoinNumStaminaAdd()
    {
        int id = getCleardStageIdTemp();
        int addedStaminaCount = DB.instance.getCountStaminaAdded();
        int basePrice = 40;

        if (id < 10)
        {
            basePrice = 40;
        }
        else if (id >= 10 & id < 20)
        {
            basePrice = 50;
        }
        else if (id >= 20 & id < 30)
        {
            basePrice = 60;
        }
        else if (id >= 30 & id < 40)
        {
            basePrice = 70;
        }
        else if (id >= 40)
        {
            basePrice = 80;
        }

        txPopStaminaAdd.text = (basePrice * (addedStaminaCount + 1)).ToString();
    }

    void setIconStars()
    {

        // Uses the raw counter, and the break at j >= tempStageId keeps it exclusive, so only
        // cleared stages get stars. Example: 23 covers leagues 0 and 1 fully plus global stages
        // 20–22.
        int tempCleardStageId = DB.instance.CleardStageId;
        int tempLeagueId = tempCleardStageId / 10;
        int tempStageId = tempCleardStageId % 10;
        int tempId = 0;
        int countStars = 0;

        leagueStars = new int[5];

        for (int i = 0; i < 5; i++)
        {
            if (i > tempLeagueId) break;

            for (int j = 0; j < 10; j++)
            {
                if (i == tempLeagueId && j >= tempStageId) break;
                tempId = i * 10 + j;
                
                // SetStar draws the icon's stars from the stored grade of the 1-based stage and
                // returns how many were earned; that count is added to the league total.
                countStars += iconStars[tempId].SetStar(DB.instance.GetGD(tempId + 1));

            }
            // Leagues after the break keep the default 0, as does a league whose first stage is
            // not yet cleared, such as league 2 when the counter is 20.
            leagueStars[i] = countStars;
            countStars = 0;
        }
    }

    void setMenuPldRank()
    {
        int tempCleardStageId = DB.instance.CleardStageId;
        int tempLeagueId = tempCleardStageId / 10;
        int tempStageId = tempCleardStageId % 10;
        // Each bar shows stages played (10 for finished leagues, tempStageId for the current one,
        // 0 for later ones) and a rank based on that same count. Example: 23 gives 10, 10, 3, 0,
        // 0.
        for (int i = 0; i < 5; i++)
        {
            if (tempLeagueId > i)
            {
                txBarPlds[i].text = 10.ToString();
            }
            else if (tempLeagueId == i)
            {
                txBarPlds[i].text = tempStageId.ToString();
            }
            else
            {
                txBarPlds[i].text = 0.ToString();
            }

            if (tempLeagueId > i)
            {
                txBarRanks[i].text = list_sc.GetMyRankByLeague(i + 1, 10).ToString();
            }
            else if (tempLeagueId == i)
            {
                txBarRanks[i].text = list_sc.GetMyRankByLeague(i + 1, tempStageId).ToString();
            }
            else
            {
                txBarRanks[i].text = "-";
            }

            if (leagueStars[i] == 30)
            {
                goBarStars[i].SetActive(true);
            }
        }

    }
    private int getCleardStageIdTemp()
    {
        //リーグの最終ステージの場合stageIconsが終わらないため、
        //リーグが終わったらそのリーグを開いた状態にしておく
        if (DB.instance.CleardStageId % 10 == 0)
        {
            int currentLeague = DB.instance.CleardStageId / 10;
            int rankOfThisLeague = DB.instance.getRankCompLeague(currentLeague);
            // At a league boundary the finished league is counter/10, 1-based. Example: 20 and a
            // rank of 3 return 19, which keeps league index 1 open at its last stage. League 5
            // also steps back on a rank of 2.
            if (rankOfThisLeague > 2 ||
                (currentLeague == 5 && rankOfThisLeague > 1))
            {
                return DB.instance.CleardStageId - 1;
            }
            else
            {
                return DB.instance.CleardStageId;
            }
        }
        else
        {
            return DB.instance.CleardStageId;
        }
    }
}
