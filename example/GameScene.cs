using System;
using UnityEngine;

/// <summary>
/// The "Game" scene, as its scene file would hold it: the manager, the two teams (four field
/// players and a keeper each), the ball, the two goals and the aim cursor, filled from DB.
/// </summary>
public static class GameScene
{
    // Field spots (x toward the own goal, z) for Player0..Player3 and the keeper; the ally stands
    // at -x, the enemy mirrored at +x.
    static readonly Vector3[] formation =
    {
        new Vector3(3f, 0f, 0f), new Vector3(8f, 0f, 6f), new Vector3(8f, 0f, -6f), new Vector3(14f, 0f, 0f), new Vector3(20f, 0f, 0f),
    };

    // The clips the code times by normalizedTime; the others play for 1 s.
    static readonly (string name, float length)[] clips =
    {
        ("Trap", 0.8f), ("TrapUp", 1f), ("TrapHead", 1f), ("TurnBack", 1.2f), ("TurnRight", 0.6f), ("TurnLeft", 0.6f),
        ("KickSmall", 0.8f), ("KickBig", 1.2f), ("Sliding", 1.5f), ("GKJumpRight", 1.2f), ("GKJumpLeft", 1.2f),
        ("GKSaveRight", 1f), ("GKSaveLeft", 1f), ("GKCatchLow", 0.8f), ("GKCatchHigh", 0.8f), ("GKKickLow", 1f), ("GKKickHigh", 1.2f),
    };

    public static void Build()
    {
        DB db = DB.instance;
        int stage = db.SelectedStageId;

        GameManage gameManage = new GameObject("GameManage").AddComponent<GameManage>();
        AIControllerAlly ally = new GameObject("Ally").AddComponent<AIControllerAlly>();
        AIControllerEnemy enemy = new GameObject("Enemy").AddComponent<AIControllerEnemy>();
        Ball ball = new GameObject("Ball").AddComponent<Ball>();
        ball.gameObject.AddComponent<Rigidbody>();
        Goal goalAlly = NewGoal("GoalAlly", -21.5f);
        Goal goalEnemy = NewGoal("GoalEnemy", 21.5f);
        GameObject cursor = new GameObject("Cursor");
        cursor.SetActive(false);

        gameManage.aiAlly = ally;
        gameManage.aiEnemy = enemy;
        int[] members = db.StartMembers;
        float enemySpeed = db.GetEnemyMasterInfo(stage).speed / 20f;
        PlayerGK allyGK = null, enemyGK = null;
        for (int i = 0; i < 5; i++)
        {
            Player a = AddPlayer(ally, i, db.GetPlayerMasterInfo(members[i]).speed / 20f, goalEnemy, ball);
            Player e = AddPlayer(enemy, i, enemySpeed, goalAlly, ball);
            if (i == 0) ally.mainPlayer = a;
            if (i == 4)
            {
                allyGK = (PlayerGK)a;
                enemyGK = (PlayerGK)e;
            }
        }
        foreach (AIController team in new AIController[] { ally, enemy })
        {
            team.gameManager = gameManage;
            team.cursor = cursor;
        }
        ally.OtherGK = enemyGK;
        enemy.OtherGK = allyGK;

        Console.WriteLine("Game: league " + (db.SelectedLeagueId + 1) + ", stage " + stage + ", "
            + db.GetTeamInfo(0).name + " vs " + db.GetTeamInfo(stage).name);
    }

    static Goal NewGoal(string name, float x)
    {
        Goal goal = new GameObject(name).AddComponent<Goal>();
        goal.transform.position = new Vector3(x, 0f, 0f);
        return goal;
    }

    static Player AddPlayer(AIController team, int id, float speed, Goal goal, Ball ball)
    {
        bool isEnemy = team is AIControllerEnemy;
        int dir = isEnemy ? -1 : 1;
        bool keeper = id == 4;
        GameObject go = new GameObject(keeper ? "GK" : "Player" + id);
        go.transform.parent = team.transform;
        go.transform.position = new Vector3(-formation[id].x * dir, 0f, formation[id].z);
        go.transform.rotation = Quaternion.Euler(0f, 90f * dir, 0f);

        Player player;
        PlayerStatus status;
        if (keeper)
        {
            PlayerGK gk = go.AddComponent<PlayerGK>();
            gk.agility = speed;
            player = gk;
            status = go.AddComponent<PlayerStatusGK>();
        }
        else
        {
            player = go.AddComponent<Player>();
            status = go.AddComponent<PlayerStatus>();
        }
        player.IsEnemy = isEnemy;
        player.MemberID = id;
        player.speed = speed;
        player.goal = goal;
        player.fieldDirection = dir;
        player.offencePosition = go.transform.position + new Vector3(10f * dir, 0f, 0f);
        status.ball = ball;

        GameObject model = new GameObject("model");
        model.transform.parent = go.transform;
        Animator animator = model.AddComponent<Animator>();
        model.AddComponent<FrameEventReceiver>();
        animator.defaultClip = keeper ? "IdleA" : "Idle";
        animator.AddClip("DribbleFast", 0.6f, true, (0.5f, "OnImpact"));
        animator.AddClip("DribbleSlow", 0.8f, true, (0.5f, "OnImpact"));
        foreach (var clip in clips)
        {
            animator.AddClip(clip.name, clip.length, false);
        }
        return player;
    }
}
