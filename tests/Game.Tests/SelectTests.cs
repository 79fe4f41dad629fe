/*
 * Drives the stage-select menu end to end. Each test writes a save, loads the Select scene through
 * SceneManager and steps the engine. It then presses buttons by invoking their onClick events and
 * reads back active flags, texts and sprite names by path under the Select root. Click waits 30
 * frames after each press so that fades can finish; where a test needs to see the state mid-fade,
 * it invokes onClick without waiting.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SelectTests
{
    // Writes the save, loads the "Select" scene as the program does and runs the menu's opening.
    static void Open(params (string key, object value)[] save)
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        // Today's LoginDate keeps the login bonus away unless a test passes an older date, which
        // the loop below writes over it.
        PlayerPrefs.SetString("LoginDate", DateTime.Now.ToString("yyyyMMdd"));
        // Every value is stored in its string form, and a later pair overwrites an earlier one
        // with the same key.
        foreach (var (key, value) in save) PlayerPrefs.SetString(key, value.ToString());
        PlayerPrefs.Save();
        // Game is registered too, because the Start button goes on to load it.
        SceneManager.Register("Select", SelectScene.Build);
        SceneManager.Register("Game", GameScene.Build);
        SceneManager.LoadScene("Select");
        Frames(20);
    }

    // Stages 1 to n won 3 - 0.
    static (string, object)[] Played(int n, params (string, object)[] more)
    {
        // There is one slot for ClearedStageId, n slots for the wins, and the extra pairs come
        // last so that they override; e.g. Played(12) with two extra pairs gives 15 slots.
        var save = new (string, object)[n + 1 + more.Length];
        save[0] = ("ClearedStageId", n);
        for (int i = 1; i <= n; i++) save[i] = ("GoalsAlly" + i, 3);
        more.CopyTo(save, n + 1);
        return save;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineLoop.Step();
    }

    static GameObject Go(string path) { return Scene.Find("Select/" + path); }
    static bool Active(string path) { return Go(path).activeSelf; }
    static string Text(string path) { return Go(path).GetComponent<Text>().text; }
    static string Sprite(string path) { return Go(path).GetComponent<Image>().sprite.name; }

    static void Click(string path)
    {
        Go(path).GetComponent<Button>().onClick.Invoke();
        Frames(30);
    }

    [Fact]
    public void OpeningShowsProgressAndTheLoginBonusOnce()
    {
        // Stage 11 becomes a 1 - 0 win, stage 12 a 1 - 1 draw and stage 13 stays a 3 - 0 win; the
        // old LoginDate makes this a new day.
        Open(Played(13, ("GoalsAlly11", 1), ("GoalsAlly12", 1), ("GoalsEnemy12", 1), ("LoginDate", "20000101")));
        // Icons1 holds stages 11 to 20, so Button (3) is stage 14, the next to play, and Button
        // (4) is stage 15, which is still locked.
        Assert.False(Active("StageIconsBg/Icons1/Button (3)/lock"));
        Assert.True(Active("StageIconsBg/Icons1/Button (4)/lock"));
        // A 3 - 0 win shows all three stars, a 1 - 0 win shows one and a draw shows none.
        Assert.True(Active("StageIconsBg/Icons0/Button (9)/star/star2"));
        Assert.True(Active("StageIconsBg/Icons1/Button/star/star0"));
        Assert.False(Active("StageIconsBg/Icons1/Button/star/star1"));
        Assert.False(Active("StageIconsBg/Icons1/Button (1)/star/star0"));
        // The played counts are per league: 10, then 3 for stages 11 to 13, then 0.
        Assert.Equal(new[] { "10", "3", "0" }, new[] { Text("StageMenu/Bar0/pld"), Text("StageMenu/Bar1/pld"), Text("StageMenu/Bar2/pld") });
        Assert.Equal(new[] { "1", "-" }, new[] { Text("StageMenu/Bar0/rank"), Text("StageMenu/Bar2/rank") });
        Assert.True(Active("StageMenu/Bar0/star"));
        Assert.False(Active("StageMenu/Bar1/star"));
        Assert.Equal("50", Text("PopStamina/price"));
        Assert.True(Active("Bg1") && !Active("Bg0"));
        // NowBar marks league 2, the league in progress, whose background is Bg1.
        Assert.Equal(Go("StageMenu/Bar1").transform.position, Go("StageMenu/NowBar").transform.position);
        Assert.True(Active("PopLoginBonus"));
        Click("PopLoginBonus/Ok");
        Assert.Equal("30", Text("coin"));

        // Reloading on the same day does not show the bonus again.
        SceneManager.LoadScene("Select");
        Frames(20);
        Assert.False(Active("PopLoginBonus"));
    }

    [Fact]
    public void AllStagesPlayedPaysTheAllClearBonusInsteadOfTheLoginBonus()
    {
        // After all 50 stages, the old LoginDate pays the 1000 all-clear coins instead of the 30
        // login coins, and NowBar goes back to the first bar.
        Open(Played(50, ("LoginDate", "20000101")));
        Assert.True(Active("PopAllClear"));
        Assert.False(Active("PopLoginBonus"));
        Assert.Equal(1000, DB.instance.CurrentCoin);
        Assert.Equal(Go("StageMenu/Bar0").transform.position, Go("StageMenu/NowBar").transform.position);
    }

    [Fact]
    public void LeagueBarOpensItsPageWithTrophyAndFrame()
    {
        Open(Played(12));
        // Invoked without stepping any frames so that BlackBg can be checked mid-fade; after 30
        // frames, league 1's page has replaced the menu.
        Go("StageMenu/Bar0").GetComponent<Button>().onClick.Invoke();
        Assert.True(Active("BlackBg"));
        Frames(30);
        Assert.True(Active("Bg0") && !Active("Bg1") && !Active("BlackBg"));
        Assert.False(Active("StageMenu"));
        Assert.True(Active("StageIconsBg/Icons0"));
        Assert.Equal("trfg", Sprite("StageIconsBg/Icons0/trophy"));
        // League 1 is played out, so it shows no frame, while league 2's page moves the frame to
        // anchored (0, 100, 0).
        Assert.False(Active("StageIconsBg/Waku"));

        Click("StageIconsBg/Back");
        Click("StageMenu/Bar1");
        Assert.Equal("trfw", Sprite("StageIconsBg/Icons1/trophy"));
        Assert.Equal(new Vector3(0f, 100f, 0f), ((RectTransform)Go("StageIconsBg/Waku").transform).anchoredPosition3D);
    }

    [Fact]
    public void BackClosesTheTopmostLayer()
    {
        Open(Played(3));
        Click("StageMenu/Bar0");
        Click("StageIconsBg/Icons0/Button");
        Go("PopStamina").SetActive(true);
        // Each Escape closes only the topmost layer: first the popup, then the dialog, then the
        // icon page, which fades back to the menu.
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.False(Active("PopStamina"));
        Assert.True(Active("Dialog"));
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.False(Active("Dialog"));
        Input.PressKey(KeyCode.Escape);
        Frames(30);
        Assert.False(Active("StageIconsBg"));
        Assert.True(Active("StageMenu"));
    }

    [Fact]
    public void ScoreButtonListsTheLeaguesScores()
    {
        // Stage 11 is a 3 - 3 draw and stage 12 a 1 - 0 win; stage 13 is next, so its row shows
        // the opponent's emblem and stage 14's row shows a lock.
        Open(Played(12, ("GoalsEnemy11", 3), ("GoalsAlly12", 1)));
        Click("StageMenu/Bar1");
        Click("StageIconsBg/Score");
        Assert.Equal(new[] { "3 - 3", "1 - 0", "- - -", "- - -" }, new[] { Text("ScoreList/Row0/score"), Text("ScoreList/Row1/score"), Text("ScoreList/Row2/score"), Text("ScoreList/Row3/score") });
        Assert.Equal("emblem_13", Sprite("ScoreList/Row2/emblem"));
        Assert.Equal("imgLock", Sprite("ScoreList/Row3/emblem"));
        // Only the 1 - 0 win earns a star, out of 3 for each of the league's ten stages.
        Assert.Equal("1 / 30", Text("ScoreList/stars"));
        Assert.Equal("2", Text("ScoreList/List/row0/pld"));
    }

    [Fact]
    public void StageIconOpensTheDialogAndALockedOneNothing()
    {
        Open(Played(11));
        Click("StageMenu/Bar1");
        // With 11 stages cleared, Button (2) is stage 13 and locked, so no dialog opens; Button
        // (1) is stage 12, which becomes SelectedStageId.
        Click("StageIconsBg/Icons1/Button (2)");
        Assert.False(Active("Dialog"));
        Click("StageIconsBg/Icons1/Button (1)");
        Assert.Equal("SECOND QUALIFYING LEAGUE", Text("Dialog/League"));
        Assert.Equal("emblem_12", Sprite("Dialog/EmbEnemy"));
        Assert.Equal("uiuni_orange", Sprite("Dialog/UniEnemy"));
        Assert.Equal("SAN", Text("Dialog/EnemyName"));
        Assert.Equal("1515", Text("Dialog/RankAlly"));
        Assert.Equal("2550", Text("Dialog/RankEnemy"));
        // The rank in the SANSE FC row places bgEnemy 60 units lower for each rank.
        int row = System.Linq.Enumerable.First(System.Linq.Enumerable.Range(0, 12), i => Text("Dialog/List/row" + i + "/team") == "SANSE FC");
        Assert.Equal(-60f * int.Parse(Text("Dialog/List/row" + row + "/rank")), ((RectTransform)Go("Dialog/List/bgEnemy").transform).anchoredPosition.y);
        Assert.True(Active("Dialog/Start"));
        Assert.Equal(12, DB.instance.SelectedStageId);
    }

    [Fact]
    public void NoStaminaShowsTheCountdown()
    {
        // With stamina at 0 and recovery started 12 minutes ago, 18 minutes remain to the next
        // point, less the seconds the test has taken, so the countdown starts with 17.
        Open(Played(1, ("Stamina", 0), ("StartRecover", DateTime.Now.AddMinutes(-12).Ticks)));
        Click("StageMenu/Bar0");
        Go("StageIconsBg/Icons0/Button (1)").GetComponent<Button>().onClick.Invoke();
        Assert.False(Active("Dialog/Start"));
        Assert.StartsWith("17:", Text("Dialog/Wait/time"));
    }

    [Fact]
    public void BuyingStaminaTakesCoinsAndDoublesThePrice()
    {
        // The save has 50 coins and 0 stamina, with recovery only just started.
        Open(Played(1, ("Stamina", 0), ("StartRecover", DateTime.Now.Ticks), ("Coin", 50)));
        Click("StageMenu/Bar0");
        Click("StageIconsBg/Icons0/Button");
        Click("Dialog/Wait/AddStamina");
        Assert.Equal("40", Text("PopStamina/price"));
        Click("PopStamina/Ok");
        // Paying 40 leaves 10 coins and fills stamina to 5, which shows Start, and the next price
        // doubles to 80.
        Assert.Equal(new[] { "10", "5" }, new[] { Text("coin"), Text("stamina") });
        Assert.True(Active("Dialog/Start"));
        Assert.Equal("80", Text("PopStamina/price"));
        Click("Dialog/Wait/AddStamina");
        Click("PopStamina/Ok");
        // 10 coins cannot pay 80, so PopNotCoin shows that price and stamina stays at 5.
        Assert.True(Active("PopNotCoin"));
        Assert.Equal("80", Text("PopNotCoin/price"));
        Assert.Equal(5, DB.instance.CurrentStamina);
    }

    [Fact]
    public void StartUsesStaminaAndLoadsTheGame()
    {
        Open(Played(0));
        Click("StageMenu/Bar0");
        Click("StageIconsBg/Icons0/Button");
        // Invoked without stepping frames: the dialog's fade clip and the stamina spend happen at
        // once, and one frame later the Game scene has replaced Select, so the Select root is no
        // longer found.
        Go("Dialog/Start").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("fade_dialog", Go("Dialog").GetComponent<Animator>().stateName);
        Assert.Equal(4, DB.instance.CurrentStamina);
        Frames(1);
        Assert.NotNull(Scene.Find("GameManage"));
        Assert.Null(Go(""));
    }
}
