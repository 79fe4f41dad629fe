using UnityEngine;
using UnityEngine.UI;
using static Scene;

/// <summary>
/// The "Select" scene as its scene file would hold it: one root object with Select and SelectGame,
/// and every object, clip and serialized field that SelectGame, RankList, Star and Select use.
/// </summary>
public static class SelectScene
{
    public static void Build()
    {
        GameObject root = new GameObject("Select", typeof(RectTransform));
        Transform r = root.transform;
        Select select = root.AddComponent<Select>();
        SelectGame game = root.AddComponent<SelectGame>();
        AudioSource audio = root.AddComponent<AudioSource>();

        Set(select, "txCoin", Add<Text>("coin", r));
        Set(select, "txStamina", Add<Text>("stamina", r));
        Set(select, "audioSource", audio);
        Set(select, "se", new[] { new AudioClip { name = "button" }, new AudioClip { name = "page" }, new AudioClip { name = "coin" } });
        GameObject popNotCoin = New("PopNotCoin", r, false);
        Set(select, "popNotCoin", popNotCoin);
        Set(select, "txNotCoin", Add<Text>("price", popNotCoin.transform));
        Set(select, "btnNotCoinOk", Add<Button>("Ok", popNotCoin.transform));

        GameObject black = New("BlackBg", r, false);
        Set(game, "blackBg", black);
        Set(game, "blackBgAnimator", Clips(black, "fade_black", ("fade_black", 1f, false, new[] { (0.5f, "OnEndInMotion"), (1f, "OnEndOutMotion") })));
        Set(game, "blackBgEventReceiver", black.GetComponent<SelectFrameEventReceiver>());
        GameObject[] bgs = new GameObject[5];
        for (int i = 0; i < 5; i++) bgs[i] = New("Bg" + i, r, i == 0);
        Set(game, "stageBgs", bgs);

        GameObject menu = New("StageMenu", r);
        Set(game, "stageMenu", menu);
        Set(game, "stageMenuAnimator", Clips(menu, null, ("menu_in", 0.5f, false, new[] { (1f, "OnEndInMotion") }), ("menu_out", 0.5f, false, new[] { (1f, "OnEndOutMotion") })));
        Set(game, "stageMenuEventReceiver", menu.GetComponent<SelectFrameEventReceiver>());
        Button[] bars = new Button[5];
        Text[] plds = new Text[5], ranks = new Text[5];
        GameObject[] barStars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            bars[i] = Add<Button>("Bar" + i, menu.transform);
            bars[i].transform.position = new Vector3(0f, -100f * i, 0f);
            plds[i] = Add<Text>("pld", bars[i].transform);
            ranks[i] = Add<Text>("rank", bars[i].transform);
            barStars[i] = New("star", bars[i].transform, false);
        }
        Set(game, "btnMenuBars", bars);
        Set(game, "txBarPlds", plds);
        Set(game, "txBarRanks", ranks);
        Set(game, "goBarStars", barStars);
        GameObject nowBar = New("NowBar", menu.transform, false);
        Set(game, "nowBar", nowBar);
        Set(game, "nowBarAnimator", Clips(nowBar, "tenmetu", ("tenmetu", 1f, true, new (float, string)[0])));

        GameObject iconsBg = New("StageIconsBg", r, false);
        Transform ib = iconsBg.transform;
        Set(game, "stageIconsBg", iconsBg);
        Set(game, "stageIconsBgAnimator", Clips(iconsBg, null, ("iconsBG_in", 0.5f, false, new[] { (1f, "OnEndInMotion") }), ("iconsBG_out", 0.5f, false, new[] { (1f, "OnEndOutMotion") })));
        Set(game, "stageIconsBgEventReceiver", iconsBg.GetComponent<SelectFrameEventReceiver>());
        GameObject[] pages = new GameObject[5];
        Animator[] pageAnimators = new Animator[5];
        SelectFrameEventReceiver[] pageReceivers = new SelectFrameEventReceiver[5];
        Image[] trophies = new Image[5];
        GameObject[] upStars = new GameObject[5];
        Star[] stars = new Star[50];
        string[] buttonFields = { "btnIconsFirst", "btnIconsSecond", "btnIconsSemi", "btnIconsFinal", "btnIconsExtra" };
        Vector3[] positions = new Vector3[10];
        for (int j = 0; j < 10; j++) positions[j] = new Vector3(-300f + 150f * (j % 5), j < 5 ? 100f : -100f, 0f);
        for (int i = 0; i < 5; i++)
        {
            pages[i] = New("Icons" + i, ib, false);
            pageAnimators[i] = Clips(pages[i], null, ("icons_in", 0.5f, false, new (float, string)[0]), ("icons_out", 0.5f, false, new (float, string)[0]));
            pageReceivers[i] = pages[i].GetComponent<SelectFrameEventReceiver>();
            trophies[i] = Add<Image>("trophy", pages[i].transform);
            upStars[i] = New("upStar", pages[i].transform, false);
            Button[] buttons = new Button[10];
            for (int j = 0; j < 10; j++)
            {
                buttons[j] = Add<Button>(j == 0 ? "Button" : "Button (" + j + ")", pages[i].transform);
                ((RectTransform)buttons[j].transform).anchoredPosition3D = positions[j];
                New("lock", buttons[j].transform);
                stars[i * 10 + j] = Add<Star>("star", buttons[j].transform, false);
                GameObject[] lights = new GameObject[3];
                for (int k = 0; k < 3; k++) lights[k] = New("star" + k, stars[i * 10 + j].transform, false);
                Set(stars[i * 10 + j], "stars", lights);
            }
            Set(game, buttonFields[i], buttons);
        }
        Set(game, "stageIcons", pages);
        Set(game, "stageIconsAnimator", pageAnimators);
        Set(game, "stageIconsEventReceiver", pageReceivers);
        Set(game, "imgTrf", trophies);
        Set(game, "upStar", upStars);
        Set(game, "iconStars", stars);
        Set(game, "iconPositions", positions);
        Set(game, "btnBack", Add<Button>("Back", ib));
        Set(game, "btnScore", Add<Button>("Score", ib));
        GameObject waku = New("Waku", ib, false);
        Set(game, "waku", (RectTransform)waku.transform);
        Set(game, "wakuAnimator", Clips(waku, "scalealpha_icon", ("scalealpha_icon", 1f, true, new (float, string)[0])));

        GameObject dialog = New("Dialog", r, false);
        Transform d = dialog.transform;
        Set(game, "dialog", dialog);
        Set(game, "dialogAnimator", Clips(dialog, "fade_dialog", FadeDialog));
        Set(game, "dialogEventReceiver", dialog.GetComponent<SelectFrameEventReceiver>());
        Set(game, "btnStartGame", Add<Button>("Start", d));
        GameObject wait = New("Wait", d, false);
        Set(game, "waitLabel", wait);
        Set(game, "txTimeWait", Add<Text>("time", wait.transform));
        Set(game, "btnStaminaAdd", Add<Button>("AddStamina", wait.transform));
        Set(game, "btnEndDialog", Add<Button>("Close", d));
        Set(game, "list", List(d));
        Set(game, "imgDialogEmbAlly", Add<Image>("EmbAlly", d));
        Set(game, "imgDialogEmbEnemy", Add<Image>("EmbEnemy", d));
        Set(game, "imgDialogUniAlly", Add<Image>("UniAlly", d));
        Set(game, "imgDialogUniEnemy", Add<Image>("UniEnemy", d));
        Set(game, "txDialogLeagueName", Add<Text>("League", d));
        Set(game, "txDialogTNameEnemy", Add<Text>("EnemyName", d));
        Set(game, "txDialogRankAlly", Add<Text>("RankAlly", d));
        Set(game, "txDialogRankEnemy", Add<Text>("RankEnemy", d));

        GameObject popStamina = New("PopStamina", r, false);
        Set(game, "popStaminaAdd", popStamina);
        Set(game, "txPopStaminaAdd", Add<Text>("price", popStamina.transform));
        Set(game, "btnStaminaOk", Add<Button>("Ok", popStamina.transform));
        Set(game, "btnStaminaCancel", Add<Button>("Cancel", popStamina.transform));
        GameObject popLogin = New("PopLoginBonus", r, false);
        Set(game, "popLoginBonus", popLogin);
        Set(game, "btnLoginBonusOk", Add<Button>("Ok", popLogin.transform));
        GameObject popAllClear = New("PopAllClear", r, false);
        Set(game, "popAllClear", popAllClear);
        Set(game, "btnAllClearOk", Add<Button>("Ok", popAllClear.transform));

        GameObject score = New("ScoreList", r, false);
        Transform s = score.transform;
        Set(game, "scoreList", score);
        Set(game, "scoreListAnimator", Clips(score, "fade_dialog", FadeDialog));
        Set(game, "scoreListEventReceiver", score.GetComponent<SelectFrameEventReceiver>());
        Text[] stageNums = new Text[10], scores = new Text[10];
        Image[] embs = new Image[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject row = New("Row" + i, s);
            stageNums[i] = Add<Text>("stage", row.transform);
            scores[i] = Add<Text>("score", row.transform);
            embs[i] = Add<Image>("emblem", row.transform);
        }
        Set(game, "stageNums_sc", stageNums);
        Set(game, "scores_sc", scores);
        Set(game, "embs_sc", embs);
        Set(game, "starNum_sc", Add<Text>("stars", s));
        Set(game, "imgTrf_sc", Add<Image>("trophy", s));
        Set(game, "list_sc", List(s));
        Set(game, "btnEndScoreList", Add<Button>("Close", s));
    }

    static readonly (string, float, bool, (float, string)[]) FadeDialog = ("fade_dialog", 0.6f, false, new[] { (0.5f, "OnImpact"), (1f, "OnEndMotion") });

    // An Animator with its clips and the receiver of their events, on the same object.
    static Animator Clips(GameObject go, string defaultClip, params (string name, float length, bool loop, (float, string)[] events)[] clips)
    {
        Animator animator = go.AddComponent<Animator>();
        go.AddComponent<SelectFrameEventReceiver>();
        foreach (var c in clips) animator.AddClip(c.name, c.length, c.loop, c.events);
        animator.defaultClip = defaultClip;
        return animator;
    }

    // A league table: twelve rows, the own team's and the opponent's highlights and the rise line.
    static RankList List(Transform parent)
    {
        RankList list = Add<RankList>("List", parent);
        GameObject[] rows = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            rows[i] = New("row" + i, list.transform);
            foreach (string cell in new[] { "rank", "team", "pld", "w", "d", "l", "gd", "pt" }) Add<Text>(cell, rows[i].transform);
            Add<Image>("emblem", rows[i].transform);
        }
        Set(list, "rows", rows);
        Set(list, "bgSpeedFc", (RectTransform)New("bgOwn", list.transform).transform);
        Set(list, "bgEnemy", (RectTransform)New("bgEnemy", list.transform).transform);
        Set(list, "riseLine", New("riseLine", list.transform));
        return list;
    }
}
