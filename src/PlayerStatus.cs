/*
 * Drives one footballer's per-frame movement, facing and animation from a state machine keyed on
 * the status field. Update snapshots the animator, then the case for the current status picks a
 * target, turns the player toward it and calls toForward with a speed code that both sets the
 * RunSpeed animator parameter and moves the transform. Non-enemy players read the
 * CrossPlatformInput Horizontal and Vertical axes and copy the stick angle onto the controller's
 * cursor, while enemies steer toward the ball or goal. LateUpdate re-aims defenders after Update
 * has moved them. RotateOnDribble saves reserveAngle so that turn animations can later snap back
 * to it. SetGoal fills goalPosition, and SetInertial feeds the enemy steal slowdown timer.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Awake and Update are virtual and the player, aiController and animator references are protected,
/// so subclasses can extend the per-frame logic.
/// </summary>
public class PlayerStatus : MonoBehaviour
{
    /// <summary>
    /// Selects which branch of Update runs each frame. DEFAULT, OFFENCE, RECEIVE, DRIBBLE,
    /// LOSTBALL, KICK, THROW, CORNER, DEFENCE and STEEL have cases. CATCHING, REPLAY and RESULT
    /// have no case and produce no movement here.
    /// </summary>
    public enum Status
    {
        DEFAULT,
        OFFENCE,
        RECEIVE,
        DRIBBLE,
        LOSTBALL,
        KICK,
        THROW,
        CORNER,
        DEFENCE,
        STEEL,
        CATCHING,
        REPLAY,
        RESULT,
    }

    /// <summary>
    /// Public so other components can switch the player's behaviour. LateUpdate also reads it to
    /// decide whether to re-aim the player as a defender.
    /// </summary>
    public Status status;
    protected Player player;
    protected AIController aiController;
    public Ball ball;
    protected Animator animator;
    /// <summary>
    /// Refreshed from animator layer 0 near the start of each Update that is not skipped. Other
    /// players' instances read this field in the DEFENCE and STEEL cases, so it reflects the last
    /// frame in which Update got that far.
    /// </summary>
    public AnimatorStateInfo animatorInfo;
    /// <summary>
    /// Cached by SetGoal and Vector3.zero until then. The RECEIVE, DRIBBLE, LOSTBALL and enemy
    /// steering all aim at whatever value it holds.
    /// </summary>
    private Vector3 goalPosition;
    private float addUpdTime;

    /// <summary>
    /// While true, the THROW case freezes the animator at speed 0 once KickSmall passes 5%, so the
    /// stick can aim. Setting it false makes the next frame restore speed 1.
    /// </summary>
    public bool pauseThrow;

    /// <summary>
    /// Set by RotateOnDribble when a turn animation starts. The first later DRIBBLE frame that
    /// reaches the slow-dribble branch clears it and moves at code 2.5.
    /// </summary>
    private bool flgRiseup;

    private int receiveErrorTestCnt;

    /// <summary>
    /// Countdown in seconds, used only by enemy players in STEEL. While it is positive they keep
    /// their current heading instead of aiming at the ball.
    /// </summary>
    public float inertialTime;

    /// <summary>
    /// Yaw taken from the stick when RotateOnDribble starts a turn animation. The turn branches in
    /// DRIBBLE and KICK snap the rotation to it once the turn's movement phase ends.
    /// </summary>
    private Vector3 reserveAngle;

    /// <summary>
    /// Finds the animator in the children and the controller in a parent, choosing the enemy or
    /// ally controller type by Player.IsEnemy. Update returns early while aiController is null, so
    /// a player without the matching parent never moves.
    /// </summary>
    protected virtual void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        if (player == null)
        {
            player = GetComponent<Player>();
        }
        if (player.IsEnemy)
        {
            aiController = GetComponentInParent<AIControllerEnemy>();
        }
        else
        {
            aiController = GetComponentInParent<AIControllerAlly>();
        }
    }

    /// <summary>
    /// Looks up player here too if it is still null, so this works even when called before Awake.
    /// It then caches the goal position used as a steering target.
    /// </summary>
    public void SetGoal()
    {
        // 悲しいけれど、こうせなあかんねん。
        if (player == null)
        {
            player = GetComponent<Player>();
        }
        goalPosition = player.goal.GetPosition();
    }

    // Y軸のみ対象に、渡した座標を向むくようにLerpする
    protected void lookAtLerp(Vector3 at, float rotateSpeed = 10.0f)
    {

        // Lerp's t is rotateSpeed * deltaTime, and Quaternion.Lerp clamps it to 1. At 60 fps the
        // default 10 closes about 17% of the remaining angle per frame, and 0.5 closes about 0.8%.
        Quaternion rotation = Quaternion.LookRotation(at - transform.position);

        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, rotateSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Returns its argument unchanged. Every steering target in the offence and defence logic
    /// passes through it.
    /// </summary>
    private Vector3 getToPos(Vector3 mainPos) {
        return mainPos;
    }

    /// <summary>
    /// spd is a speed code, not a speed. Each listed value selects a multiple of player.speed along
    /// the player's own forward axis: 0.01 → /8, -2 → backward /1.7, 1 → /3.5, 1.5 → /2.2, 2 →
    /// /1.7, 2.5 → /1.3, 2.8 → /1.2, 3 → ×1, 3.5 → ×1.4, 4 → ×2. Any other value sets RunSpeed but
    /// moves nothing.
    /// </summary>
    protected void toForward(float spd)
    {

        // Keeps x inside ±21.5. A player beyond it is put back to ±21.4, and that frame's
        // animation update and movement are both skipped.
        if(transform.position.x > 21.5f) {
            transform.position = new Vector3(21.4f, transform.position.y, transform.position.z);
            return;
        }
        if(transform.position.x < -21.5f) {
            transform.position = new Vector3(-21.4f, transform.position.y, transform.position.z);
            return;
        }


        // RunSpeed gets the truncated code, then some codes are remapped. For example, 1.5
        // truncates to 1 and -2 stays -2, but both are set to 2; 2.8 truncates to 2 but is set to
        // 3.
        int intSpd = (int)spd;

        if(spd == -2f || spd == 1.5f || spd == 2.5f ){
            intSpd = 2;
        }else if(spd == 2.8f || spd == 3.5f ){
            intSpd = 3;
        }

        // Codes of 4 and above leave RunSpeed untouched, so code 4 moves at double speed with
        // whatever run animation is already set.
        if (spd < 4f)
          animator.SetInteger("RunSpeed", intSpd);

        Vector3 toForward = Vector3.forward;

        // When another player is closer than 0.7, the move drops to the crawl code 0.01, even if
        // the caller passed 0. The distance is reset to 100 so the check fires again only after
        // pushDistancePlayers is set below 0.7 again. RunSpeed has already been set from the
        // caller's code.
        if(player.pushDistancePlayers < 0.7f){
            player.pushDistancePlayers = 100f;
            spd = 0.01f;
        }


        if (spd == 0)
        {
            return;
        }
        else if (spd == 0.01f)
        {
            // Crawl speed is one eighth of player.speed, e.g. speed 8 gives 1 unit per second.
            transform.position += Time.deltaTime * transform.TransformDirection(toForward) * (player.speed/8f);
        }
        else if (spd == -2f)
        {
            // The only backward code, with the same magnitude as code 2. Turn clips use it to step
            // back, and the overhead kick uses it too.
            transform.position -= Time.deltaTime * transform.TransformDirection(toForward) * (player.speed / 1.7f);
        }
        else if (spd == 1f)
        {
            transform.position += Time.deltaTime * transform.TransformDirection(toForward) * (player.speed / 3.5f);
        }
        else if (spd == 1.5f)
        {
            transform.position += Time.deltaTime * transform.TransformDirection(toForward) * (player.speed / 2.2f);
        }
        else if (spd == 2f)
        {
            transform.position += Time.deltaTime * transform.TransformDirection(toForward) * (player.speed/1.7f);
        }

        else if(spd == 2.5f) {
            transform.position += Time.deltaTime * transform.TransformDirection(toForward) * (player.speed / 1.3f);
        }

        else if (spd == 2.8f) {
            transform.position += Time.deltaTime * transform.TransformDirection(toForward) * (player.speed / 1.2f);
        }

        else if (spd == 3f)
        {
            transform.position += Time.deltaTime * transform.TransformDirection(toForward) * (player.speed );
        }
        else if (spd == 3.5f)
        {
            transform.position += Time.deltaTime * transform.TransformDirection(toForward) * player.speed * 1.4f;
        }
        else if (spd == 4f)
        {
            // Code 4 doubles player.speed. It comes from the first phase of the STEEL slide
            // schedule.
            transform.position += Time.deltaTime * transform.TransformDirection(toForward) * player.speed * 2f;
        }
    }

    /// <summary>
    /// Skipped entirely while paused, during a replay, or without an AI controller. If the animator
    /// is missing it is looked up again, and the frame is skipped until one exists.
    /// </summary>
    protected virtual void Update()
    {
        if (aiController == null || aiController.gameManager.state == GameManage.State.PAUSE )
        {
            return;
        }

        if(aiController.gameManager.state == GameManage.State.REPLAY)
        {
            return;
        }
        

        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
            if (animator == null)
            {
                return;
            }
        }

        // Single snapshot used by every branch below and exposed to other players through
        // animatorInfo.
        animatorInfo = animator.GetCurrentAnimatorStateInfo(0);

        switch (status)
        {
            case Status.DEFAULT:
                // DEFAULT stands still at code 0, which sets RunSpeed 0. It calls RunToDefence
                // once OtherGK reports handingBall.
                toForward(0f);

                if(aiController.OtherGK.handingBall){
                    player.RunToDefence();
                }

                break;
            case Status.OFFENCE:

                // While a pass or small kick clip plays, the attacker keeps walking at code 2
                // instead of repositioning.
                if(animatorInfo.IsName("Pass") || animatorInfo.IsName("KickSmall")){
                    toForward(2f);
                }else{ 
                    if(aiController.gameManager.state == GameManage.State.GOAL){
                        // During a goal, MemberID 0, 1 and 2 each play their own clip. The IsName
                        // checks stop AnimatorPlay from restarting the clip every frame.
                        if(player.MemberID == 0 && animatorInfo.IsName("GoalA") == false){
                            player.AnimatorPlay("GoalA");
                        }else if(player.MemberID == 1 && animatorInfo.IsName("GoalB") == false){
                            player.AnimatorPlay("GoalB");
                        }else if(player.MemberID == 2 && animatorInfo.IsName("GoalC") == false){
                            player.AnimatorPlay("GoalC");
                        }
                        // まあでも、　画面端でゴール決まったときにうろつくのは正しくない。
                        
                        if(transform.position.x > 15f || transform.position.x < -15f){
                            // Near the touchlines, where |x| > 15, the celebrating player turns
                            // slowly toward the centre and walks. The break skips the positioning
                            // logic below for that frame.
                            lookAtLerp(Vector3.zero, 1f);
                            toForward(2f);
                            break;
                        }

                    }
                    // The attack spot is offencePosition shifted by a fifth of the ball's
                    // horizontal position, so the spot follows the ball. For example, base
                    // (10,0,0) with the ball at (5,0,-10) gives (11,0,-2).
                    Vector3 toPos = (player.offencePosition + ball.GetHorizontalPosition() / 5f);

                    float dis = Vector3.Distance(transform.position, toPos);
                    float ballDis = Vector3.Distance(transform.position, ball.GetHorizontalPosition());

                    // Three distance bands to the spot. Over 6: turn smoothly and run at code 3.
                    // From 3 to 6: face the spot and jog at code 2, unless in the Back clip.
                    // Within 3: keep position relative to the ball.
                    if (dis > 6f)
                    {
                        lookAtLerp(getToPos(toPos));
                        toForward(3f);
                    }
                    else if (dis <= 6f && dis > 3f)
                    {
                        if(animatorInfo.IsName("Back")){
                            // ベースラインにいるときは座標を設定したくない。
                        }else{
                            transform.LookAt(getToPos(toPos));
                            toForward(2f);
                        }
                    }
                    else
                    {
                        // With the ball within 3 but not on top of the player, the player faces it
                        // and back-pedals at full player.speed with RunSpeed -1. Back is played
                        // unless the player is already in Back or Idle, or a goal is being
                        // celebrated.
                        if(ballDis <= 3f && ballDis > 0.1f) {
                            transform.LookAt(ball.GetHorizontalPosition());
                            animator.SetInteger("RunSpeed", -1);

                            if(animatorInfo.IsName("Back") == false && animatorInfo.IsName("Idle") == false && aiController.gameManager.state != GameManage.State.GOAL  ){
                                player.AnimatorPlay("Back");
                            }

                            transform.position += Time.deltaTime *transform.TransformDirection(Vector3.back) * player.speed;
                        }
                        else {
                            // With the ball farther than 5 and the spot more than 1 away, the
                            // player creeps toward the spot at code 1. Otherwise it stands with
                            // RunSpeed 0 and turns toward the ball.
                            if(ballDis > 5f && dis > 1f){
                                // ボールが追いつかないときに止まる
                                transform.LookAt(getToPos(toPos));
                                toForward(1f);
                            }else{
                                lookAtLerp(ball.GetHorizontalPosition(), 3f);
                                animator.SetInteger("RunSpeed", 0);
                            }
                        }
                    }
                }

                break;
            case Status.RECEIVE:
                // Enemy receivers chase the ball directly. They use code 3 when the ball is free
                // in play, code 1 when someone holds it, and code 2 during a throw-in. In any
                // other game state they do not move.
                if (player.IsEnemy)
                {
                    transform.LookAt(ball.GetHorizontalPosition());
                    if(aiController.gameManager.state == GameManage.State.ONGAME) {
                        if(aiController.gameManager.IsBallFree) {
                            toForward(3f);
                        }else {
                            toForward(1f);
                        }
                    }
                    else if(aiController.gameManager.state == GameManage.State.THROWIN) {
                        toForward(2f);
                    }
                }
                else
                {
                    // Ally receivers run to a predicted receive point. The second argument is
                    // DistanceBall/5, or DistanceBall/8 when more than 28 from goal. For example,
                    // DistanceBall 20 passes 4, or 2.5 far from goal.
                    Vector3 receivePos = ball.GetNextPositionReceive(player.transform.position, (player.DistanceBall/5f));

                    if(player.DistanceGoal > 28f){
                        receivePos = ball.GetNextPositionReceive(player.transform.position, (player.DistanceBall/8f) );
                    }

                    float receiveDis = Vector3.Distance(receivePos, transform.position);

                    // Within 0.5 of the point, the player only turns slowly toward goal and
                    // returns from Update. That return also skips the ball reactivation at the end
                    // of this case.
                    if(receiveDis < 0.5f){
                    
                      lookAtLerp(goalPosition, 0.5f);
                      return;
                        
                    }else{
                        transform.LookAt(receivePos);

                        bool flgRunFast = true;

                        // Near goal (under 12) with a ball moving faster than 2 and a z speed
                        // under 2, sprinting is dropped to code 2. This happens when the receive
                        // point's x is at or behind the player for fieldDirection 1, or ahead of
                        // the player otherwise.
                        if(player.DistanceGoal < 12f && ball.GetVelocityMagnitude() > 2f){
                            // ゴール近いに場合走っている限りドリブルでシュートを打つ
                            if(Mathf.Abs(ball.GetVelocity().z) < 2f){
                                if(receivePos.x - transform.position.x > 0f){
                                    if(player.fieldDirection != 1){
                                        // ボールが前から来ている。   自分がコートの後ろにいる。
                                        flgRunFast = false;
                                    }
                                }else{
                                    if(player.fieldDirection == 1){
                                        // ボールが後ろから来ている。　自分がコートの前にいる
                                        flgRunFast = false;
                                    }
                                }

                            }

                        }


                        // The sprint code scales with the remaining gap, which is at least 0.5
                        // here. Over 1.5 uses code 3.5, 1 to 1.5 uses code 3, and below that code
                        // 2.5. For example, a gap of 1.2 picks code 3, which is full player.speed.
                        if(flgRunFast){
                            if(receiveDis > 1.5f){
                                toForward(3.5f);
                            }else  if(receiveDis <= 1.5f && receiveDis > 1f){
                                toForward(3f);
                            }else{
                                toForward(2.5f);
                            }
                        }else{
                            toForward(2f);
                        }

                        // Stick input here only aims the cursor and does not turn the receiver.
                        // When the stick is centred, the cursor keeps its last angle and stays
                        // visible.
                        Vector2 directionRecieve = new Vector2(
                            CrossPlatformInputManager.GetAxisRaw("Horizontal"),
                            CrossPlatformInputManager.GetAxisRaw("Vertical")
                        );
                        if (directionRecieve.magnitude > 0.1f)
                        {
                            if(aiController.cursor.activeSelf == false){
                                aiController.cursor.SetActive(true);
                            }
                            // 入力角度をコントローラーのレンダーに設定する
                            float brInput = Mathf.Atan2(directionRecieve.x, directionRecieve.y) * Mathf.Rad2Deg;
                            aiController.cursor.transform.rotation = Quaternion.Euler(new Vector3(0, brInput, 0));
                        }
                        
                    }
                }

                // Reached on every RECEIVE path except the early return above. It re-enables the
                // ball object if it is inactive.
                if(ball.gameObject.activeSelf == false){
                    ball.gameObject.SetActive(true);
                }

                break;
            case Status.DRIBBLE:

                // The ball is placed at the player's position every dribble frame. This happens
                // before this frame's movement, so it uses the position before the step.
                ball.SetHorizontalPosition(transform.position);

                // Enemy dribblers steer toward goal at code 2 during the Trap clip and code 2.5
                // otherwise.
                if (player.IsEnemy)
                {
                    lookAtLerp(goalPosition, 3f);

                    if(animatorInfo.IsName("Trap")){
                        toForward(2f);
                    }else{ 
                        toForward(2.5f);
                    }

                }
                else
                {
                    Vector2 directionDribble = new Vector2(
                        CrossPlatformInputManager.GetAxisRaw("Horizontal"),
                        CrossPlatformInputManager.GetAxisRaw("Vertical")
                    );
                
                    // With the stick pushed, how the player turns depends on the clip. In
                    // DribbleFast or DribbleSlow the turn waits for the animation's Impact
                    // callback. In IdleD it happens at once. Past 40% of a trap clip with
                    // KickPower 0, the player lerps toward the stick.
                    if (directionDribble.magnitude > 0.1f)
                  {

                        if(animatorInfo.IsName("DribbleFast") || animatorInfo.IsName("DribbleSlow"))
                  {
                            // Assignment replaces any handler set earlier on Impact rather than
                            // adding another.
                            player.frameEventReceiver.Impact = () => { RotateOnDribble(); };
                        }  
                        else if(animatorInfo.IsName("IdleD")) 
                  {
                            RotateOnDribble();
                        }
                        else if(animatorInfo.IsName("Trap") && animatorInfo.normalizedTime > 0.4f && animator.GetInteger("KickPower") == 0)
                  {
                            RotateByJoystick(true);
                        }
                        else if(animatorInfo.IsName("TrapUp") && animatorInfo.normalizedTime > 0.4f && animator.GetInteger("KickPower") == 0)
                  {
                            RotateByJoystick(true);
                        }
                        else if(animatorInfo.IsName("TrapHead") && animatorInfo.normalizedTime > 0.4f && animator.GetInteger("KickPower") == 0)
                  {
                            RotateByJoystick(true);
                        }

                        if(aiController.cursor.activeSelf == false)
                    {
                            aiController.cursor.SetActive(true);
                        }
                        // 入力角度をコントローラーのレンダーに設定する
                        float brInput = Mathf.Atan2(directionDribble.x, directionDribble.y) * Mathf.Rad2Deg;
                        aiController.cursor.transform.rotation = Quaternion.Euler(new Vector3(0, brInput, 0));
                    }else if(aiController.cursor.activeSelf){
                        aiController.cursor.SetActive(false);
                    }

                    // Turn clips move the player by normalized time. TurnBack goes forward at code
                    // 2 until 25%, stops until 35%, steps back until 60%, then snaps to
                    // reserveAngle and runs at code 3.
                    if(animatorInfo.IsName("TurnBack"))
                  {
                        if(animatorInfo.normalizedTime < 0.25f)
                    {
                            toForward(2f);
                        }else if(animatorInfo.normalizedTime >= 0.25f && animatorInfo.normalizedTime < 0.35f)
                    {
                        // 一旦止める
                            toForward(0f);
                        }
                        else if(animatorInfo.normalizedTime >= 0.35f && animatorInfo.normalizedTime < 0.6f)
                    {
                        // 後ろに下がる
                            toForward(-2f);
                        }else{
                            // 回転時間の強制的に元の角度に戻す
                            transform.rotation = Quaternion.Euler(reserveAngle);
                            toForward(3f);
                        }
                    }
                    else if(animatorInfo.IsName("TurnRight"))
                  {
                        if(animatorInfo.normalizedTime < 0.3f)
                    {
                            toForward(2f);
                            // For the first 30% of a side turn, the player sidesteps at 1.5 ×
                            // player.speed on top of the code 2 forward step.
                            transform.position += transform.TransformDirection(Vector3.right) * Time.deltaTime * 1.5f * player.speed;
                        }else{
                            // The code 3 step is taken before the rotation snaps to reserveAngle,
                            // so this frame still moves along the turning heading.
                            toForward(3f);
                            // 回転時間の強制的に元の角度に戻す
                            transform.rotation = Quaternion.Euler(reserveAngle);
                        }
                
                    }else if(animatorInfo.IsName("TurnLeft"))
                  {
                        if(animatorInfo.normalizedTime < 0.3f)
                    {
                            toForward(2f);
                            transform.position += transform.TransformDirection(Vector3.left) * Time.deltaTime * 1.5f * player.speed;
                   
                        }else{
                            toForward(3f);
                            // 回転時間の強制的に元の角度に戻す
                            transform.rotation = Quaternion.Euler(reserveAngle);
                        }
                
                    }
                    else if(animatorInfo.IsName("TrapHead"))
                  {
                        toForward(2f);
                
                    }
                    else if (directionDribble.magnitude == 0f)
                  {
                        // A centred stick stops the dribbler even if flgRiseup is still set. The
                        // flag then waits for the next frame with input.
                        toForward(0f);
                    }
                    else if (directionDribble.magnitude > 0f && directionDribble.magnitude < 0.5f ||  ( flgRiseup || animatorInfo.IsName("Trap") || animatorInfo.IsName("TrapUp") ))
                  {

                        // A light stick (under 0.5), a pending flgRiseup or a trap clip all give
                        // code 2.5. The flag is cleared here, so it forces only one frame after a
                        // turn.
                        if(flgRiseup){
                            flgRiseup = false;
                        }

                        toForward(2.5f);
                    }
                    else
                  {

                        // A stick deflection of 0.5 or more dribbles at code 3.
                        toForward(3f);
                    }
                }

                break;
            case Status.LOSTBALL:
                // After losing the ball, the player faces the cached goal position and jogs toward
                // it at code 2.
                transform.LookAt(goalPosition);
                toForward(2f);
                break;
            case Status.KICK:
                // Ally kicks aim the cursor from the stick, and the cursor keeps its last angle
                // when the stick is centred. They reuse the dribble turn timing with smaller
                // sidesteps, 0.4 right and 0.7 left times player.speed. Otherwise they turn toward
                // lookTarget.
                if (!player.IsEnemy)
                {
                    Vector2 directionKick = new Vector2(
                        CrossPlatformInputManager.GetAxisRaw("Horizontal"),
                        CrossPlatformInputManager.GetAxisRaw("Vertical")
                    );

                    if(aiController.cursor.activeSelf == false){
                        aiController.cursor.SetActive(true);
                    }

                    // 入力角度をコントローラーのレンダーに設定する
                    float kInput = Mathf.Atan2(directionKick.x, directionKick.y) * Mathf.Rad2Deg;

                    if (directionKick.magnitude > 0.1f)
                    {
                        aiController.cursor.transform.rotation = Quaternion.Euler(new Vector3(0, kInput, 0));
                    }

                    if(animatorInfo.IsName("TurnBack"))
                  {
                        if(animatorInfo.normalizedTime < 0.25f)
                    {
                            toForward(2f);
                        }else if(animatorInfo.normalizedTime >= 0.25f && animatorInfo.normalizedTime < 0.35f)
                    {
                        // 一旦止める
                            toForward(0f);
                        }
                        else if(animatorInfo.normalizedTime >= 0.35f && animatorInfo.normalizedTime < 0.6f)
                    {
                        // 後ろに下がる
                            toForward(-2f);
                        }else{
                            // 回転時間の強制的に元の角度に戻す
                            transform.rotation = Quaternion.Euler(reserveAngle);
                            toForward(3f);
                        }
                    }
                    else if(animatorInfo.IsName("TurnRight"))
                  {
                        if(animatorInfo.normalizedTime < 0.3f)
                    {
                            toForward(2f);
                            transform.position += transform.TransformDirection(Vector3.right) * Time.deltaTime * 0.4f * player.speed;
                        }else{
                            toForward(3f);
                            // 回転時間の強制的に元の角度に戻す
                            transform.rotation = Quaternion.Euler(reserveAngle);
                        }
                
                    }else if(animatorInfo.IsName("TurnLeft"))
                  {
                        if(animatorInfo.normalizedTime < 0.3f)
                    {
                            toForward(2f);
                            transform.position += transform.TransformDirection(Vector3.left) * Time.deltaTime * 0.7f * player.speed;
                   
                        }else{
                            toForward(3f);
                            // 回転時間の強制的に元の角度に戻す
                            transform.rotation = Quaternion.Euler(reserveAngle);
                        }
                
                    }
                    else if(animator.GetInteger("KickPower") == 4)
                  {
                        // オーバヘッドはその場から打つため回転しない
                        if(animatorInfo.IsName("KickOverhead"))
                    {
                            // With KickPower 4 the player steps backward during KickOverhead.
                            // Outside that clip it neither moves nor turns.
                            toForward(-2f);
                        }

                    }
                    else
                    {
                        // キック時に回転
                        if((animatorInfo.IsName("KickHeal") == false) && (animatorInfo.IsName("Trap")  == false) && (animatorInfo.IsName("TrapUp")  == false) && (animatorInfo.IsName("TrapHead")  == false) )
                        {
                            // Turning toward lookTarget is suppressed during KickHeal and the trap
                            // clips, so the body keeps its facing while those play.
                            lookAtLerp(player.lookTarget,10f);
                        }

                        // The player approaches lookTarget only while farther than 2, so it stops
                        // within 2 of it.
                        if (Vector3.Distance(transform.position,player.lookTarget) > 2f )
                        {
                            toForward(2f);
                        }

                    }

                }
                else
                {

                    // Enemy kickers use the same lookTarget approach, but only KickHeal blocks
                    // their turn.
                    if ((animatorInfo.IsName("KickHeal") == false) )
                    {
                        lookAtLerp(player.lookTarget,10f);
                    }

                    if (Vector3.Distance(transform.position,player.lookTarget) > 2f )
                    {
                        toForward(2f);
                    }
                }


                break;
            case Status.THROW:

                // Once KickSmall is past 5% with pauseThrow set, the animator is frozen and
                // RotateByJoystick turns the player straight to the stick each frame. If
                // pauseThrow is set earlier in the clip, animator speed is left unchanged.
                if(animatorInfo.IsName("KickSmall") && animatorInfo.normalizedTime > 0.05f && pauseThrow){
                    animator.speed = 0f;
                    RotateByJoystick();
                }else if(pauseThrow == false){
                    animator.speed = 1f;
                }



                if(aiController.cursor.activeSelf == false){
                    aiController.cursor.SetActive(true);
                }
                // The player walks at code 1 only while KickSmall plays at normal speed, so a
                // frozen throw does not drift.
                if(animatorInfo.IsName("KickSmall") && animator.speed == 1f){
                    toForward(1f);
                }
                break;
            case Status.CORNER:
                // Corner kicks snap the rotation to the stick every frame and ignore the returned
                // code. The player walks at code 1 only during a kick clip.
                RotateByJoystick();

                if (!aiController.cursor.activeSelf){
                    aiController.cursor.SetActive(true);
                }

                if(animatorInfo.IsName("KickBig") || animatorInfo.IsName("KickSmall"))
                {
                    toForward(1f);
                }
                break;
            case Status.DEFENCE:
                // After a goal, defenders that are not sliding face the ball. MemberID 1 to 3 each
                // start their Gao clip once.
                if (aiController.gameManager.state == GameManage.State.GOAL && animatorInfo.IsName("Sliding") == false)
                {
                    transform.LookAt(ball.GetHorizontalPosition());
                    // ゴールをゲットしたあとはガスぱるセレて yなるべくボール側をにらむ
                    if(player.MemberID == 1 && animatorInfo.IsName("GaoB") == false ){
                        player.AnimatorPlay("GaoB");
                    }else if(player.MemberID == 2 && animatorInfo.IsName("GaoA") == false ){
                        player.AnimatorPlay("GaoA");
                    }else if(player.MemberID == 3 && animatorInfo.IsName("GaoB") == false ){
                        player.AnimatorPlay("GaoB");
                    }
                }
                else
                {

                    // HaveBall is written only when it is currently true.
                    if(animator.GetBool("HaveBall")){
                        animator.SetBool("HaveBall", false);
                    }

                    // The defensive spot is initPosition shifted by a fifth of the ball's
                    // position, as in OFFENCE. disDefenceGK is the player's x minus the ball's x
                    // along fieldDirection. For example, player x 4, ball x 8 and fieldDirection 1
                    // give -4.
                    Vector3 toDefencePosision = player.initPosition + (ball.GetHorizontalPosition() / 5);
                    float disDefence = Vector3.Distance(transform.position, toDefencePosision);
                    float disDefenceGK = (transform.position.x - ball.GetHorizontalPosition().x) * player.fieldDirection;

                    // This is the ally main player's last animator snapshot. Its TrapUp or
                    // TrapHead, or a ball above 0.5, slows defenders who are within 5 of the ball.
                    AnimatorStateInfo otherAnimatorInfo = aiController.gameManager.aiAlly.mainPlayer.playerStatus.animatorInfo;

                    // More than 10 from the spot: turn smoothly and run at code 3, or 1.5 in the
                    // slowed case. From 5 to 10: face the spot and jog at code 2, or 1 when
                    // slowed.
                    if (disDefence > 10f)
                    {
                        lookAtLerp(getToPos(toDefencePosision),10f);
                        
                        if(player.DistanceBall < 5f){

                            if(ball.transform.position.y > 0.5f || otherAnimatorInfo.IsName("TrapUp") || otherAnimatorInfo.IsName("TrapHead"))
                            {
                                 toForward(1.5f);
                            }else{
                                toForward(3f);
                            }


                        }else{
                            toForward(3f);
                        }

                    }
                    else if(disDefence <= 10f && disDefence > 5f) {
                        transform.LookAt(getToPos(toDefencePosision));

                        if(player.DistanceBall < 5f){

                            if(ball.transform.position.y > 0.5f || otherAnimatorInfo.IsName("TrapUp") || otherAnimatorInfo.IsName("TrapHead"))
                            {
                                 toForward(1f);
                            }else{
                                toForward(2f);
                            }

                        }else{

                            toForward(2f);
                        }


                    }
                    else 
                    {

                        // At the spot, the defender holds the Warning stance with RunSpeed 0 when
                        // the ball is within 3, or within 10 with disDefenceGK below -2. Otherwise
                        // it walks at code 1 while more than 1 off in Walk or more than 3 off in
                        // Idle. So it starts walking beyond 3 but keeps walking until within 1.
                        if(player.DistanceBall < 3f || (player.DistanceBall < 10f && disDefenceGK < -2f)){
                            // ゴールの方へ進んでいる時は守備体制追っておく
                            animator.SetInteger("RunSpeed", 0);
                            animator.SetBool("Warning", true);

                        }else{
                            animator.SetBool("Warning", false);

                            if((animatorInfo.IsName("Walk") && disDefence > 1f ) || (animatorInfo.IsName("Idle") && disDefence > 3f )){
                               toForward(1f);
                            }else{
                                animator.SetInteger("RunSpeed", 0);
                            }
                        }
                    }

                    
                }

                break;
            case Status.STEEL:
                // After a goal, STEEL plays the same Gao clips as DEFENCE but does not turn toward
                // the ball.
                if (aiController.gameManager.state == GameManage.State.GOAL && animatorInfo.IsName("Sliding") == false)
                {
                    if(player.MemberID == 1 && animatorInfo.IsName("GaoB") == false ){
                        player.AnimatorPlay("GaoB");
                    }else if(player.MemberID == 2 && animatorInfo.IsName("GaoA") == false ){
                        player.AnimatorPlay("GaoA");
                    }else if(player.MemberID == 3 && animatorInfo.IsName("GaoB") == false ){
                        player.AnimatorPlay("GaoB");
                    }
                }
                else
                {

                    // When OnWait is set, RunToDefence is called, but the rest of the steal logic
                    // still runs in the same frame.
                    if(aiController.gameManager.OnWait){
                        player.RunToDefence();
                    }

                    if(animator.GetBool("HaveBall")){
                        animator.SetBool("HaveBall", false);
                    }


                    if (player.IsEnemy)
                    {
                        // The enemy chase code starts at 2.8. It drops to 2 when x ×
                        // fieldDirection is positive while currentGd is below 1. It drops to 1
                        // within 3 of a raised or trapped ball, and later checks override earlier
                        // ones.
                        float spedSteel = 2.8f;

                        // 敵チーム
                        if(transform.position.x * player.fieldDirection > 0f && aiController.gameManager.currentGd < 1){
                            // たまに敵が大振りという現象が合った。
                            // 大振りされるから。
                            spedSteel = 2f;
                        }
                        AnimatorStateInfo otherAnimatorInfo = aiController.gameManager.aiAlly.mainPlayer.playerStatus.animatorInfo;

                        if(player.DistanceBall < 3f){

                            if(ball.transform.position.y > 0.5f || otherAnimatorInfo.IsName("TrapUp") || otherAnimatorInfo.IsName("TrapHead"))
                            {
                                spedSteel = 1f;
                            }

                        }

                        // Each frame subtracts deltaTime while the player keeps its heading. It
                        // moves at spedSteel while more than 0.2 s remain, then at code 2. For
                        // example, SetInertial(0.5) gives about 0.3 s at spedSteel, then 0.2 s at
                        // code 2.
                        if( inertialTime > 0f ){
                            inertialTime = inertialTime - Time.deltaTime;
                            if( inertialTime > 0.2f ){
                                toForward(spedSteel);
                            }else{
                                toForward(2f);
                            }
                        }else{

                             // If the ball's position exactly equals the opposing keeper's, the
                             // chaser stops at code 0. A goal state then forces code 1.
                             if(ball.GetHorizontalPosition() == aiController.OtherGK.transform.position ){
                                spedSteel = 0f;
                             }

                            if (aiController.gameManager.state == GameManage.State.GOAL)
                            {
                                spedSteel = 1f;
                            }

                            if( player.DistanceBall > 0.2f){

                                // The aim point is shifted from the ball back along fieldDirection
                                // by four fifths of DistanceBall, at y 0. For example, ball x 10,
                                // distance 5 and fieldDirection 1 aim at x 6.
                                transform.LookAt(new Vector3( ball.GetHorizontalPosition().x - player.DistanceBall * player.fieldDirection * (4f/5f) , 0f, ball.GetHorizontalPosition().z  ));
                            }
                            // Turning stops within 0.2 of the ball, and movement stops within 0.1.
                            if( player.DistanceBall > 0.1f){
                                toForward(spedSteel);
                            }

                        }
                    }
                    else
                    {
                        //ここはあえてドリブルいボタンで操れるようにする
                        float fd = RotateByJoystick();

                        if (!aiController.cursor.activeSelf){
                            aiController.cursor.SetActive(true);
                        }

                        // コートの外側に行かないように内側を見続ける
                        if(transform.position.x > 23f || transform.position.x < -23f || transform.position.z > 13f || transform.position.z < -13f )
                    {
                            // Outside x ±23 or z ±13, the player is turned to face the centre,
                            // replacing the stick heading. It still moves with the stick's speed
                            // code.
                            transform.LookAt(Vector3.zero);
                        }

                        // During a slide, the speed code follows normalized time: 4 up to 20%, 3
                        // up to 30%, 2 up to 40%, then 0. At exactly 0 the stick's code is kept.
                        if(animatorInfo.IsName("Sliding"))
                        {
                            // スライディングはアニメーションを進めること自体が移動なので、移動量ん制御してあげないと行かん
                            if(animatorInfo.normalizedTime > 0f && animatorInfo.normalizedTime < 0.2f)
                        {
                                fd = 4f;
                            }
                            if(animatorInfo.normalizedTime >= 0.2f && animatorInfo.normalizedTime < 0.3f)
                        {
                                fd = 3f;
                            }
                            if(animatorInfo.normalizedTime >= 0.3f && animatorInfo.normalizedTime < 0.4f)
                        {
                                fd = 2f;
                            }else if(animatorInfo.normalizedTime >= 0.4f)
                        {
                                fd = 0f;
                            }
                        }
                        toForward(fd);
                    }

            
                }


                break;
        }
    }

    /// <summary>
    /// Runs after every Update, so its facing replaces the turns made in the DEFENCE case. It
    /// recomputes the same spot and bands but only changes rotation, and does nothing in the two
    /// outer bands.
    /// </summary>
    private void LateUpdate()
    {

        if (status == Status.DEFENCE)
        {
            // ゴールしているときはよっこない。
            if (aiController.gameManager.state == GameManage.State.GOAL )
            {
                return;
            }


            Vector3 toDefencePosision = player.initPosition + (ball.GetHorizontalPosition() / 5);
            float disDefence = Vector3.Distance(transform.position, toDefencePosision);
            float disDefenceGK = (transform.position.x - ball.GetHorizontalPosition().x) * player.fieldDirection;

            if (disDefence > 10f)
            {
            }
            else if (disDefence <= 10f && disDefence > 5f )
            {
            }else
            {
                // ボールの動きを向く
                if(player.DistanceBall < 3f || (player.DistanceBall < 10f && disDefenceGK < -2f)){
                    // もう自分でよむ
                    transform.LookAt(ball.GetHorizontalPosition());
                }
                else{
                    // Uses the same walk rule as Update: while walking back the player faces the
                    // spot, otherwise it turns toward the ball, both at lerp rate 2.
                    if((animatorInfo.IsName("Walk") && disDefence > 1f ) || (animatorInfo.IsName("Idle") && disDefence > 3f )){
                        lookAtLerp(getToPos(toDefencePosision), 2f);
                    }else{
                        lookAtLerp(ball.GetHorizontalPosition(), 2f);
                    }
                }

            }            
        }
    }

    /// <summary>
    /// Starts the STEEL inertia countdown. A value of 0 or less has no effect, because the branch
    /// needs a positive value.
    /// </summary>
    public void SetInertial(float i)
    {

        inertialTime = i;
    }


    /// <summary>
    /// Turns an ally to the stick angle, at once or 10% of the way per call when islerp is set, and
    /// aligns the cursor. It returns a speed code from stick deflection: 3 at 0.5 or more, 2 above
    /// 0.1, else 0. Enemies always get 2 with no rotation.
    /// </summary>
    public float RotateByJoystick(bool islerp = false)
    {
        if (player.IsEnemy)
        {
            return 2f;
        }

        Vector2 directionKick = new Vector2(
            CrossPlatformInputManager.GetAxisRaw("Horizontal"),
            CrossPlatformInputManager.GetAxisRaw("Vertical")
        );

        if (directionKick.magnitude > 0.1f)
        {
            // Atan2(x, y) measures the angle clockwise from stick-up. Up is 0°, right 90°, left
            // -90° and down 180°, which matches yaw around Y with +Z forward.
            float kInput = Mathf.Atan2(directionKick.x, directionKick.y) * Mathf.Rad2Deg;

            if(islerp){
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(0f, kInput, 0f)), 0.1f);
            }else{
                transform.rotation = Quaternion.Euler(new Vector3(0f, kInput, 0f));
            }


            aiController.cursor.transform.rotation = Quaternion.Euler(new Vector3(0, kInput, 0));

        }

        float directionKickMagnitude = directionKick.magnitude;

        if( directionKickMagnitude >= 0.5f)
        {
            return 3f;
        }
        else if(directionKickMagnitude > 0.1f && directionKickMagnitude < 0.5f)
        {
            return 2f;
        }
        else
        {
            return 0f;
        }
    }

    /// <summary>
    /// Unless insta is set, it does nothing during turn clips. It always does nothing during the
    /// first 30% of Trap, in running clips, with a centred stick, or when status is not DRIBBLE.
    /// </summary>
    public void RotateOnDribble(bool insta = false)
    {

        if(insta == false){
            if(animatorInfo.IsName("TurnBack") || animatorInfo.IsName("TurnRight") || animatorInfo.IsName("TurnLeft")){
                return;
            }
        }
        // ターンのアニメーション最中は回転できないに　やめておこう。

        if(animatorInfo.IsName("Trap") && animatorInfo.normalizedTime < 0.3f ){
            return;
        }

        // ランニングアニメーション=回転しないになので
        if(animatorInfo.IsName("RunFast") || animatorInfo.IsName("RunSlow")){
            return;
        }


        Vector2 directionDribble = new Vector2(
            CrossPlatformInputManager.GetAxisRaw("Horizontal"),
            CrossPlatformInputManager.GetAxisRaw("Vertical")
        );

        if (directionDribble.magnitude <= 0.1f)
        {
            return;

        }
        if (status != Status.DRIBBLE)
        {
            return;
        }

        float ddInput = Mathf.Atan2(directionDribble.x, directionDribble.y) * Mathf.Rad2Deg;

        // The stick angle is moved into 0–360 to match eulerAngles.y, then rAngle becomes the
        // shortest gap. For example, stick -90 becomes 270, and with facing 30 the gap of 240
        // folds to 120.
        if(ddInput < 0){
            ddInput += 360f;
        }

        // ここで回転深度を測る
        float rotateP = transform.rotation.eulerAngles.y;
        float rAngle = Mathf.Abs(ddInput - rotateP);

        if(rAngle > 180){
            rAngle = Mathf.Abs(rAngle - 360f);
        }

        // 角度が　ターン角度を超えた場合
        if(rAngle > 60f && insta == false)
        {

            // 回転を始めたらキック・パスボタンは無効にしだ

            if(rAngle > 120f){
                // Gaps over 120° play TurnBack with DribbleTurn(0.5), and gaps from 60° to 120°
                // play a side turn with DribbleTurn(0.3). Both set KickPower to 0 and set
                // flgRiseup. The rotation itself is not changed here; the target is saved in
                // reserveAngle.
                animator.SetInteger("KickPower", 0);
                flgRiseup = true;
                player.AnimatorPlay("TurnBack");
                aiController.gameManager.DribbleTurn(0.5f);
            }else{

                // -ならば左　+ならば右
                float rInput = ddInput - transform.rotation.eulerAngles.y;

                // The signed difference picks the side, and its sign flips when it wraps past 180.
                // For example, stick 300 with facing 20 gives 280, flipped to -280, so TurnLeft
                // for an 80° left turn.
                if(Mathf.Abs(rInput) > 180f){
                    rInput = rInput * -1f;
                }


                animator.SetInteger("KickPower", 0);
                flgRiseup = true;
                if(rInput > 0){
                    player.AnimatorPlay("TurnRight");
                }else{
                    player.AnimatorPlay("TurnLeft");
                }
                aiController.gameManager.DribbleTurn(0.3f);
            }

            reserveAngle = new Vector3(0, ddInput, 0);
        }else{
            // Gaps of 60° or less, or any gap when insta is set, snap the rotation straight to the
            // stick angle.
            transform.rotation = Quaternion.Euler(new Vector3(0, ddInput, 0));
        }
    }

    /// <summary>
    /// Returns the value from the last snapshot taken in Update, not a fresh animator query.
    /// </summary>
    public float GetNormalizedTime()
    {
        return animatorInfo.normalizedTime;
    }
}
