using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One team: the parent of its players, which add themselves to players in their Awake.
/// </summary>
public class AIController : MonoBehaviour
{
    public GameManage gameManager;
    // The aim cursor.
    public GameObject cursor;
    // The other team's keeper.
    public PlayerGK OtherGK;
    public readonly List<Player> players = new List<Player>();

    /// <summary>
    /// True while one of its players dribbles or its keeper holds the ball.
    /// </summary>
    public bool OnOffence
    {
        get
        {
            foreach (Player p in players)
            {
                if (p.playerStatus.status == PlayerStatus.Status.DRIBBLE)
                {
                    return true;
                }
                PlayerGK gk = p as PlayerGK;
                if (gk != null && gk.handingBall)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
