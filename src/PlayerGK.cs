using UnityEngine;

public class PlayerGK : Player
{
    public float agility;
    public bool handingBall;
    public bool shouldGoal;
    // Seconds the keeper waits before chasing the ball, counted down to 0.
    public float waitBound;
    // The ball's sideways offset from the keeper, as (keeper z - ball z) * fieldDirection, so
    // that CATCHING's shuffle of -distGKtoBallHorizn * fieldDirection along z goes toward the ball.
    public float distGKtoBallHorizn;

    protected override void Update()
    {
        base.Update();
        if (waitBound > 0f)
        {
            waitBound = waitBound > Time.deltaTime ? waitBound - Time.deltaTime : 0f;
        }
        distGKtoBallHorizn = (transform.position.z - playerStatus.ball.transform.position.z) * fieldDirection;
    }

    /// <summary>
    /// Kicks the held ball along the keeper's facing, faster with power, rising when high.
    /// </summary>
    public void GoalKick(float power, bool high)
    {
        animator.speed = 1f;
        AnimatorPlay(high ? "GKKickHigh" : "GKKickLow");
        playerStatus.status = PlayerStatus.Status.KICK;
        handingBall = false;

        Vector3 forward = transform.TransformDirection(Vector3.forward);
        forward = new Vector3(forward.x, 0f, forward.z);
        Vector3 velocity = forward / forward.magnitude * (power * 40f);
        if (high)
        {
            velocity += Vector3.up * (power * 20f);
        }
        playerStatus.ball.GetComponent<Rigidbody>().velocity = velocity;
    }
}
