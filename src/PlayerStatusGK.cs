/*
 * Drives a goalkeeper frame by frame as a state machine over the inherited status field, using the
 * current animator clip to decide how to move. Update exits early while the game is paused or
 * replaying, and until an Animator is found among the children. DEFAULT walks the keeper back
 * toward its start spot and switches to STEEL when the ball is free within 7 units. CATCHING
 * shifts the body sideways during dive and save clips. DRIBBLE holds the ball for a goal clearance
 * and calls GoalKick after a timer, and KICK clears that timer.
 */
using UnityEngine;

public class PlayerStatusGK : PlayerStatus
{
	PlayerGK playerGK;
	/// <summary>
	/// Seconds spent holding the ball in DRIBBLE, checked against 2 for enemy keepers and 5
	/// otherwise, and reset to 0 in KICK.
	/// </summary>
	float timeGoalClearnce = 0.0f;
	/// <summary>
	/// Sideways distance already covered in IdleG during CATCHING, capped below 2 units and reset
	/// to 0 in DEFAULT.
	/// </summary>
	public float movePosIdle = 0.0f;

	protected override void Awake ()
	{
		base.Awake ();

		// The cast requires the inherited player to be a PlayerGK, or it throws
		// InvalidCastException.
		playerGK = (PlayerGK)player;
	}

	protected override void Update ()
	{
		if(aiController == null || aiController.gameManager.state == GameManage.State.PAUSE) return;
		if(aiController.gameManager.state==GameManage.State.REPLAY)return;

		if(animator == null)
		{
			animator = GetComponentInChildren<Animator> ();
			if(animator == null) return;
		}
		
		animatorInfo = animator.GetCurrentAnimatorStateInfo (0);
		
		switch (status) {
		case PlayerStatus.Status.DEFAULT:
			// Returning during a dive or save clip stops the keeper from walking back or chasing
			// mid-animation.
			if( animatorInfo.IsName ("GKJumpRight") ||
				animatorInfo.IsName ("GKJumpLeft") ||
				animatorInfo.IsName ("GKSaveRight") ||
				animatorInfo.IsName ("GKSaveLeft")
				)return;
			if(aiController.gameManager.IsBallFree && playerGK.DistanceBall<7)
			{ status = PlayerStatus.Status.STEEL;return;}
			if(animator.speed==0) animator.speed = 1;
			// More than 1 unit from the start spot, the keeper runs facing initPosition at half
			// agility while it is more than 0.5 off centre in z. Near the centre line it instead
			// backs away from the origin while |x| is below 19.5.
			if(Vector3.Distance(transform.position,player.initPosition)>1){//ゴールの前に戻る
				if(Mathf.Abs(transform.position.z)>0.5f){
					transform.LookAt (player.initPosition);
					
					animator.SetInteger ("RunSpeed", 2);
					transform.position += transform.TransformDirection (Vector3.forward) * Time.deltaTime * playerGK.agility/2;	
				}else if(Mathf.Abs(transform.position.x)<19.5){
					transform.LookAt(Vector3.zero);
					animator.SetInteger("RunSpeed",-1);
					transform.position += transform.TransformDirection(Vector3.back)*Time.deltaTime*playerGK.agility/2;

				}
			}else{
				animator.SetInteger("RunSpeed",0);
				// Facing the ball is skipped during GKSaveCenter so the clip's own orientation is
				// kept.
				if(!animatorInfo.IsName ("GKSaveCenter")) transform.LookAt(ball.GetHorizontalPosition());
				if( animatorInfo.IsName("IdleG")  && playerGK.DistanceBall>7)
				{
					playerGK.AnimatorPlay("IdleA");
				}
			}
			if(movePosIdle!=0)movePosIdle=0;
			break;
		case PlayerStatus.Status.CATCHING:
			// Dives move along z only between 15% and 60% of the clip, at 3.5 units per second.
			// Multiplying by fieldDirection keeps right and left correct for both ends of the
			// pitch.
			if(animatorInfo.IsName ("GKJumpRight")  && animatorInfo.normalizedTime > 0.15f && animatorInfo.normalizedTime < 0.6f){
				transform.position += new Vector3(0, 0, player.fieldDirection)*Time.deltaTime*3.5f;
				
			}else if(animatorInfo.IsName ("GKJumpLeft") && animatorInfo.normalizedTime > 0.15f && animatorInfo.normalizedTime < 0.6f){
				transform.position += new Vector3(0, 0, -1*player.fieldDirection)*Time.deltaTime*3.5f;
				
			}else if(animatorInfo.IsName ("GKSaveRight") && animatorInfo.normalizedTime < 0.25f && !playerGK.shouldGoal){
				transform.position += new Vector3(0, 0, player.fieldDirection)*Time.deltaTime*2f;
				
			}else if(animatorInfo.IsName("GKSaveLeft")  && animatorInfo.normalizedTime < 0.25f){
				transform.position += new Vector3(0, 0, -1*player.fieldDirection)*Time.deltaTime*2f;
			}else if(animatorInfo.IsName("IdleG") && movePosIdle<Mathf.Abs(playerGK.distGKtoBallHorizn) && movePosIdle<2)
			    {
					transform.position += new Vector3(0,0,-1*playerGK.distGKtoBallHorizn*player.fieldDirection)*Time.deltaTime*2.5f;
					movePosIdle = movePosIdle + Mathf.Abs(playerGK.distGKtoBallHorizn)*Time.deltaTime*2.5f;
			}
			break;
		case PlayerStatus.Status.DRIBBLE://ゴールクリアランス時
			
			// Catch clips lead into GKKickLow near their end, and setting speed to 0 then freezes
			// the kick pose until GoalKick. DEFAULT sets the speed back to 1.
			if(animatorInfo.IsName ("GKCatchLow")  || animatorInfo.IsName ("GKCatchHigh")) {
				if(animatorInfo.normalizedTime > 0.95f) playerGK.AnimatorPlay("GKKickLow");
			} else if(animatorInfo.IsName ("GKKickLow")){
				animator.speed = 0;
				
			}else if(animatorInfo.IsName ("Idle")){
				playerGK.AnimatorPlay("GKKickLow");
			}
			
			// Euler y is read in 0..360, and subtracting 360 above 180 maps it to -180..180, so
			// 270 becomes -90. The cursor is then clamped so its sign matches fieldDirection: with
			// 1 a negative angle snaps to 90, with -1 a positive one snaps to -90.
			float _cursor = aiController.cursor.transform.rotation.eulerAngles.y;
			if(_cursor>180)_cursor=_cursor-360;
			
			if(_cursor<0 && playerGK.fieldDirection==1) aiController.cursor.transform.rotation = Quaternion.Euler(new Vector3(0,90,0));
			else if(_cursor>0 && playerGK.fieldDirection==-1) aiController.cursor.transform.rotation = Quaternion.Euler(new Vector3(0,-90,0));
			
			// Pinning the ball to the keeper each frame keeps it in hand until the kick.
			ball.SetHorizontalPosition(transform.position);
			timeGoalClearnce+=Time.deltaTime;
			// Enemy keepers turn toward the origin and kick after 2 seconds. The player's keeper
			// is steered by joystick and kicks on its own after 5.
			if(player.IsEnemy){
				lookAtLerp(Vector3.zero,10);
				if(timeGoalClearnce>=2){
					playerGK.GoalKick(0.35f,true );
				}
			}else{
				RotateByJoystick(false);
				if(timeGoalClearnce>= 5){
					transform.LookAt(Vector3.zero);
					playerGK.GoalKick(0.35f,true);
				}
			}
			
			if(!aiController.cursor.activeSelf )aiController.cursor.SetActive(true);
			break;
		case PlayerStatus.Status.KICK://ゴールクリアランス
			if( (animatorInfo.IsName("GKKickLow") && animatorInfo.normalizedTime < 0.6f)
			   || (animatorInfo.IsName("GKKickHigh") && animatorInfo.normalizedTime < 0.8f)		)
			{
				// The run-up moves forward at a third of agility, only in the early part of either
				// kick clip.
				transform.position += transform.TransformDirection(Vector3.forward)*Time.deltaTime*playerGK.agility/3;
			}
			// Clearing the timer here makes the next clearance count from zero.
			if(timeGoalClearnce!=0)timeGoalClearnce=0;
			break;
		case PlayerStatus.Status.RECEIVE:
			transform.LookAt (ball.GetHorizontalPosition());
			if(player.DistanceBall<5){
				animator.SetInteger("RunSpeed",2);
				transform.position += transform.TransformDirection (Vector3.forward) * Time.deltaTime*playerGK.agility/2;
			}else{
				animator.SetInteger("RunSpeed",0);
				playerGK.AnimatorPlay("IdleG");
			}
			break;
		case PlayerStatus.Status.STEEL:
			// On offence, the gameManager wait flag is cleared and the keeper goes back to
			// DEFAULT.
			if(aiController.OnOffence) {
				
				aiController.gameManager.OnWait = false;
				status = PlayerStatus.Status.DEFAULT;
			}else{
				
				// A positive waitBound skips the chase for this frame.
				if(playerGK.waitBound>0)  break;
				transform.LookAt(ball.GetHorizontalPosition());
				
				// Within 2 units the keeper sprints at full agility. Otherwise it idles and moves
				// 0.05 per frame, not scaled by deltaTime, toward its x line and toward the ball's
				// z. Moves in z stay roughly within -1..1.
				if(player.DistanceBall<2){
					animator.SetInteger("RunSpeed",3);
					playerGK.AnimatorPlay ("RunFast");
					transform.position += transform.TransformDirection(Vector3.forward)*Time.deltaTime*playerGK.agility;
				} else {
					if(!animatorInfo.IsName("IdleG")) {
						animator.SetInteger("RunSpeed",0);
						playerGK.AnimatorPlay("IdleG");
					}
					if(transform.position.x > player.initPosition.x*-player.fieldDirection - 0.5f)transform.position += Vector3.right*player.fieldDirection *0.05f;
					if(transform.position.z > ball.transform.position.z + 0.5f)	{
						if(transform.position.z>-1)transform.position += Vector3.back*0.05f;
					} else if(transform.position.z < ball.transform.position.z - 0.5f) {
						if(transform.position.z<1)transform.position += Vector3.forward*0.05f;
					}
				}
			}
			break;
		}
		
	}
}
