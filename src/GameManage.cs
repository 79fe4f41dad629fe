using UnityEngine;

public class GameManage : MonoBehaviour
{
    public enum State
    {
        PAUSE,
        REPLAY,
        GOAL,
        ONGAME,
        THROWIN,
    }

    public State state = State.ONGAME;
    public AIControllerAlly aiAlly;
    public AIControllerEnemy aiEnemy;
    public bool OnWait;
    // Ally goals minus enemy goals.
    public int currentGd;
    // Seconds left during which kick and pass are held after a dribble turn.
    public float dribbleTurnTime;

    /// <summary>
    /// True while no player dribbles and no keeper holds the ball.
    /// </summary>
    public bool IsBallFree
    {
        get { return !aiAlly.OnOffence && !aiEnemy.OnOffence; }
    }

    public void DribbleTurn(float t)
    {
        dribbleTurnTime = t;
    }

    void Update()
    {
        if (dribbleTurnTime > 0f)
        {
            dribbleTurnTime = dribbleTurnTime > Time.deltaTime ? dribbleTurnTime - Time.deltaTime : 0f;
        }
    }
}
