using UnityEngine;

/// <summary>
/// One row of DBPlayerMaster: a player type's stats at one level, or an opponent level's stats.
/// </summary>
public class PlayerMaster{
	public float shoot;
	public float physical;
	public float speed;
	public float nextExp;	// 次のレベルまでの経験値
}
