/*
 * Each player registers itself in Awake with the AIController on its own object or a parent, and
 * records where it started. In Start it has its PlayerStatus set the goal. Every frame, Update
 * measures ground-plane distances to the ball and to the goal, then checks the players of both
 * teams' controllers for the nearest other player.
 */
using UnityEngine;

/// <summary>
/// A player's data; its PlayerStatus (on the same object) moves it.
/// </summary>
public class Player : MonoBehaviour
{
    public bool IsEnemy;
    public int MemberID;
    public float speed;
    // The goal it attacks.
    public Goal goal;
    // +1 when attacking +x, -1 when attacking -x.
    public int fieldDirection = 1;
    public Vector3 initPosition;
    public Vector3 offencePosition;
    public Vector3 lookTarget;
    // The distance to the nearest other player.
    public float pushDistancePlayers = 100f;
    public float DistanceBall { get; private set; }
    public float DistanceGoal { get; private set; }
    public FrameEventReceiver frameEventReceiver;
    public PlayerStatus playerStatus;
    protected Animator animator;
    AIController aiController;

    protected virtual void Awake()
    {
        playerStatus = GetComponent<PlayerStatus>();
        frameEventReceiver = GetComponentInChildren<FrameEventReceiver>();
        animator = GetComponentInChildren<Animator>();
        aiController = GetComponentInParent<AIController>();
        aiController.players.Add(this);
        initPosition = transform.position;
    }

    void Start()
    {
        playerStatus.SetGoal();
    }

    protected virtual void Update()
    {
        // The height is dropped, so a raised ball or goal counts by its ground distance: a player
        // at (3, 0, 4) is 5 from a goal at (0, 2, 0), not about 5.4.
        Vector3 here = new Vector3(transform.position.x, 0f, transform.position.z);
        Vector3 goalPosition = goal.GetPosition();
        DistanceBall = Vector3.Distance(here, playerStatus.ball.GetHorizontalPosition());
        DistanceGoal = Vector3.Distance(here, new Vector3(goalPosition.x, 0f, goalPosition.z));

        GameManage gameManager = aiController.gameManager;
        // The scan starts at 100, so with no other player within 100 units pushDistancePlayers
        // stays 100. Unlike the distances above, this one uses full 3D positions.
        float nearest = 100f;
        foreach (AIController team in new AIController[] { gameManager.aiAlly, gameManager.aiEnemy })
        {
            foreach (Player other in team.players)
            {
                float distance = Vector3.Distance(transform.position, other.transform.position);
                // The reference check skips the player itself, which is in its own team's list.
                if (other != this && distance < nearest)
                {
                    nearest = distance;
                }
            }
        }
        pushDistancePlayers = nearest;
    }

    public void AnimatorPlay(string state)
    {
        animator.Play(state);
    }

    /// <summary>
    /// Only the status changes here; no position or animation is touched.
    /// </summary>
    public void RunToDefence()
    {
        playerStatus.status = PlayerStatus.Status.DEFENCE;
    }
}
