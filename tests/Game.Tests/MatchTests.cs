using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using S = PlayerStatus.Status;

public class MatchTests : IDisposable
{
    // Loads the "Game" scene for stage 3 on fresh save data, as Select.ToGameScene does, and runs its
    // first frame.
    public MatchTests()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        DB.instance.SelectedStageId = 3;
        SceneManager.Register("Game", GameScene.Build);
        SceneManager.LoadScene("Game");
        EngineLoop.Step();
    }

    public void Dispose() { Stick(0f, 0f); }

    static void Stick(float x, float y)
    {
        CrossPlatformInputManager.SetAxis("Horizontal", x);
        CrossPlatformInputManager.SetAxis("Vertical", y);
    }

    static void Frames(int n) { for (int i = 0; i < n; i++) EngineLoop.Step(); }

    static T Get<T>(string path) where T : class { return Scene.Find(path).GetComponent<T>(); }
    static Transform Tr(string path) { return Get<Transform>(path); }
    static PlayerStatus Status(string path) { return Get<PlayerStatus>(path); }
    static Animator Anim(string path) { return Get<Animator>(path + "/model"); }
    static string Clip(string path) { return Anim(path).stateName; }
    static GameManage Game { get { return Get<GameManage>("GameManage"); } }
    static Ball Ball { get { return Get<Ball>("Ball"); } }

    static void PutBall(float x, float z, float vx = 0f, float vz = 0f)
    {
        Ball.SetHorizontalPosition(new Vector3(x, 0f, z));
        Ball.GetComponent<Rigidbody>().velocity = new Vector3(vx, 0f, vz);
    }

    static void AssertYaw(float expected, Transform t)
    {
        float d = ((t.rotation.eulerAngles.y - expected) % 360f + 540f) % 360f - 180f;
        Assert.True(Mathf.Abs(d) < 1.5f, t.name + " yaw " + t.rotation.eulerAngles.y);
    }

    // Each status moves the player toward where PlayerStatus sends it (the offence spot, the
    // ball, the goal it attacks, lookTarget, straight on, initPosition + ball / 5), facing that way;
    // a dribbler keeps the ball at its feet.
    [Theory]
    [InlineData("Ally/Player0", S.OFFENCE, -3f, 0f, 0f, 0f, null, 7f, 0f)]
    [InlineData("Ally/Player1", S.RECEIVE, -8f, 6f, -4f, 2f, null, -4f, 2f)]
    [InlineData("Enemy/Player1", S.RECEIVE, 8f, 6f, 4f, 2f, null, 4f, 2f)]
    [InlineData("Enemy/Player0", S.DRIBBLE, 3f, 0f, 3f, 0f, null, -21.5f, 0f)]
    [InlineData("Ally/Player3", S.LOSTBALL, -14f, 0f, 0f, 0f, null, 21.5f, 0f)]
    [InlineData("Enemy/Player1", S.KICK, 8f, 6f, 0f, 0f, null, 0f, 0f)]
    [InlineData("Ally/Player2", S.THROW, -8f, -6f, 0f, 0f, "KickSmall", 10f, -6f)]
    [InlineData("Ally/Player0", S.CORNER, -3f, 0f, 0f, 0f, "KickBig", 10f, 0f)]
    [InlineData("Ally/Player3", S.DEFENCE, 0f, -3f, 5f, 0f, null, -13f, 0f)]
    [InlineData("Enemy/Player0", S.STEEL, 3f, 0f, -2f, 3f, null, -2f, 3f)]
    public void FieldStatusesMoveThePlayer(string path, S status, float px, float pz, float bx, float bz, string clip, float tx, float tz)
    {
        Vector3 start = new Vector3(px, 0f, pz), target = new Vector3(tx, 0f, tz);
        Tr(path).position = start;
        PutBall(bx, bz);
        if (clip != null) Anim(path).Play(clip);
        Status(path).status = status;
        Frames(20);

        Assert.True(Vector3.Distance(Tr(path).position, target) < Vector3.Distance(start, target) - 0.5f);
        Vector3 forward = Tr(path).TransformDirection(Vector3.forward), way = (target - start) / (target - start).magnitude;
        Assert.True(forward.x * way.x + forward.z * way.z > 0.7f);
        if (status == S.DRIBBLE) Assert.True(Vector3.Distance(Ball.GetHorizontalPosition(), Tr(path).position) < 0.2f);
    }

    // In DribbleFast the stick turns the dribbler on the clip's Impact event while the cursor
    // follows the stick at once; after TurnBack the dribbler faces the stick and the hold is over.
    [Fact]
    public void StickTurnsTheDribblerAndTheCursor()
    {
        Transform player = Tr("Ally/Player0"), cursor = Tr("Cursor");
        PutBall(-3f, 0f);
        Status("Ally/Player0").status = S.DRIBBLE;
        Anim("Ally/Player0").Play("DribbleFast");
        Stick(1f, 1f);
        Frames(3);
        AssertYaw(90f, player);
        Assert.True(cursor.gameObject.activeSelf);
        AssertYaw(45f, cursor);
        Frames(8);
        AssertYaw(45f, player);

        Anim("Ally/Player0").Play("IdleD");
        Stick(-1f, -1f);
        Frames(31);
        AssertYaw(225f, player);
        Assert.Equal(0f, Game.dribbleTurnTime);

        Stick(0f, 0f);
        Frames(1);
        Assert.False(cursor.gameObject.activeSelf);
    }

    // From facing +x on IdleD: under 60 degrees it snaps, 60 to 120 turns to the nearer side
    // (350 degrees is across the 0/360 seam, so left), over 120 turns back.
    [Theory]
    [InlineData(1f, 1f, "IdleD", 45f, 0f)]
    [InlineData(0f, -1f, "TurnRight", 90f, 0.3f)]
    [InlineData(0f, 1f, "TurnLeft", 90f, 0.3f)]
    [InlineData(-0.17f, 0.98f, "TurnLeft", 90f, 0.3f)]
    [InlineData(-1f, 0f, "TurnBack", 90f, 0.5f)]
    public void DribbleTurnByStickAngle(float x, float y, string clip, float yaw, float hold)
    {
        PutBall(-3f, 0f);
        Status("Ally/Player0").status = S.DRIBBLE;
        Anim("Ally/Player0").Play("IdleD");
        Stick(x, y);
        Frames(1);
        Assert.Equal(clip, Clip("Ally/Player0"));
        AssertYaw(yaw, Tr("Ally/Player0"));
        Assert.Equal(hold, Game.dribbleTurnTime, 3);
    }

    // In STEEL the stick steers the user's player; the slide runs fast, then stops at 40%.
    [Fact]
    public void SteelSlideStopsAtFortyPercent()
    {
        Transform player = Tr("Ally/Player0");
        Status("Ally/Player0").status = S.STEEL;
        Anim("Ally/Player0").Play("Sliding");
        Stick(1f, 0f);
        Frames(2);
        float x = player.position.x;
        Frames(3);
        Assert.Equal(3 * 4.5f * 2f / 30f, player.position.x - x, 2);
        Frames(20);
        Vector3 stopped = player.position;
        Frames(5);
        Assert.Equal(stopped, player.position);
        AssertYaw(90f, Tr("Cursor"));
    }

    // The keeper chases only a free ball within 7, edges along its line, waits out waitBound,
    // runs at a ball within 2 and goes back when its team has the ball.
    [Fact]
    public void KeeperChasesAFreeBall()
    {
        PlayerGK gk = Get<PlayerGK>("Ally/GK");
        Tr("Enemy/Player0").position = new Vector3(-15f, 0f, 2f);
        PutBall(-15f, 2f);
        Status("Enemy/Player0").status = S.DRIBBLE;
        Frames(2);
        Assert.Equal(S.DEFAULT, gk.playerStatus.status);

        Status("Enemy/Player0").status = S.DEFAULT;
        Frames(30);
        Assert.Equal(S.STEEL, gk.playerStatus.status);
        Assert.Equal("IdleG", Clip("Ally/GK"));
        Assert.Equal(1f, gk.transform.position.z, 1);

        gk.waitBound = 0.5f;
        PutBall(-19f, 1.5f);
        Vector3 waiting = gk.transform.position;
        Frames(10);
        Assert.Equal(waiting, gk.transform.position);
        Frames(12);
        Assert.Equal("RunFast", Clip("Ally/GK"));
        Assert.True(gk.DistanceBall < 0.2f);

        Game.OnWait = true;
        Status("Ally/Player1").status = S.DRIBBLE;
        Frames(1);
        Assert.Equal(S.DEFAULT, gk.playerStatus.status);
        Assert.False(Game.OnWait);
    }

    // CATCHING dives during 15-60% of the jump clip and shuffles toward the ball on IdleG.
    [Fact]
    public void CatchingDivesAndShufflesTowardTheBall()
    {
        Status("Enemy/GK").status = S.CATCHING;
        Anim("Enemy/GK").Play("GKJumpLeft");
        Status("Ally/GK").status = S.CATCHING;
        Anim("Ally/GK").Play("IdleG");
        PutBall(-15f, -1.2f);
        Frames(36);
        Assert.Equal(16 * 3.5f / 30f, Tr("Enemy/GK").position.z, 2);
        Assert.InRange(Tr("Ally/GK").position.z, -1.2f, -0.3f);
    }

    // Holding the ball, the enemy keeper kicks after 2 s and the user's after 5 s, high,
    // toward the centre; meanwhile the other team's idle players go to defend.
    [Theory]
    [InlineData("Enemy/GK", 2f, -1f, "Ally/Player1")]
    [InlineData("Ally/GK", 5f, 1f, "Enemy/Player1")]
    public void KeeperClearsTheBall(string path, float seconds, float dir, string other)
    {
        PlayerGK gk = Get<PlayerGK>(path);
        Anim(path).Play("GKCatchLow");
        gk.handingBall = true;
        gk.playerStatus.status = S.DRIBBLE;
        Stick(1f, 1f);
        Frames(1);
        Assert.Equal(S.DEFENCE, Status(other).status);
        Frames((int)(seconds * 30f) - 3);
        Assert.Equal(S.DRIBBLE, gk.playerStatus.status);
        Assert.Equal("GKKickLow", Clip(path));
        Assert.Equal(0f, Anim(path).speed);
        Assert.Equal(gk.transform.position, Ball.GetHorizontalPosition());

        Frames(4);
        Assert.Equal(S.KICK, gk.playerStatus.status);
        Assert.Equal("GKKickHigh", Clip(path));
        Assert.Equal(1f, Anim(path).speed);
        Assert.False(gk.handingBall);
        Vector3 v = Ball.GetVelocity();
        Assert.True(v.x * dir > 10f && v.y > 0f && Mathf.Abs(v.z) < 0.5f);
        float x = gk.transform.position.x;
        Frames(10);
        Assert.True((gk.transform.position.x - x) * dir > 0.3f);
    }

    // PAUSE and REPLAY freeze field players and keepers; once the game goes on, a
    // keeper away from its spot runs back to it, then faces the ball.
    [Theory]
    [InlineData(GameManage.State.PAUSE)]
    [InlineData(GameManage.State.REPLAY)]
    public void PauseAndReplayFreezePlayers(GameManage.State state)
    {
        Status("Ally/Player0").status = S.OFFENCE;
        Vector3 field = Tr("Ally/Player0").position, away = new Vector3(-15f, 0f, 3f);
        Tr("Ally/GK").position = away;
        PutBall(10f, -5f);
        Game.state = state;
        Frames(20);
        Assert.Equal(field, Tr("Ally/Player0").position);
        Assert.Equal(away, Tr("Ally/GK").position);

        Game.state = GameManage.State.ONGAME;
        Frames(90);
        Vector3 gk = Tr("Ally/GK").position;
        Assert.NotEqual(field, Tr("Ally/Player0").position);
        Assert.True(Vector3.Distance(gk, new Vector3(-20f, 0f, 0f)) < 1f);
        AssertYaw(Mathf.Atan2(10f - gk.x, -5f - gk.z) * Mathf.Rad2Deg, Tr("Ally/GK"));
    }

    // On GOAL the attackers play GoalA/B/C and the defenders GaoB/A/B by MemberID.
    [Fact]
    public void GoalPlaysTheCelebrations()
    {
        Game.state = GameManage.State.GOAL;
        for (int i = 0; i < 4; i++)
        {
            Status("Ally/Player" + i).status = S.OFFENCE;
            Status("Enemy/Player" + i).status = S.DEFENCE;
        }
        Frames(1);
        string[] ally = { "GoalA", "GoalB", "GoalC", "Idle" }, enemy = { "Idle", "GaoB", "GaoA", "GaoB" };
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(ally[i], Clip("Ally/Player" + i));
            Assert.Equal(enemy[i], Clip("Enemy/Player" + i));
        }
    }

    // Player.pushDistancePlayers: within 0.7 of any other player, a player only creeps (speed / 8).
    [Fact]
    public void CrowdedPlayerCreeps()
    {
        Tr("Ally/Player3").position = new Vector3(-3.6f, 0f, 0f);
        Status("Ally/Player3").status = S.LOSTBALL;
        Frames(1);
        Assert.Equal(5f / 8f / 30f, Tr("Ally/Player3").position.x + 3.6f, 3);
    }

    // The user's receiver heads for Ball.GetNextPositionReceive: the ball's spot after DistanceBall / 8
    // seconds (over 28 from the goal), here (0, -2).
    [Fact]
    public void ReceiverRunsToWhereTheBallWillBe()
    {
        PutBall(0f, 6f, 0f, -8f);
        Status("Ally/Player1").status = S.RECEIVE;
        Frames(1);
        AssertYaw(135f, Tr("Ally/Player1"));
    }
}
