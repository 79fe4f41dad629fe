/*
 * Builds fixed stat tables once, at construction: player stats for kinds 0–13 at levels 0–50, and
 * one enemy stat set for each of indices 0–50. getInfo and getInfoEnemy read them back by index.
 * The arrays are public, so callers can also read or overwrite entries directly.
 */
using UnityEngine;

public class DBPlayerMaster
{
	/// <summary>
	/// The first index is the kind (0–13) and the second is the level (0–50); any index outside
	/// these throws IndexOutOfRangeException.
	/// </summary>
	public PlayerMaster[,] playerMaster = new PlayerMaster[14,51];
	public PlayerMaster[] enemyMaster = new PlayerMaster[51];
	
	public DBPlayerMaster()
	{
		setMaster ();
	}

	public PlayerMaster getInfo(int p,int lv)
	{
		return playerMaster [p,lv];
	}
	public PlayerMaster getInfoEnemy(int p)
	{
		return enemyMaster [p];
	}
	
	void setMasterInfo(int p,int lv,float sht,float phy,float spd,float exp)
	{
		playerMaster[p,lv] = new PlayerMaster();
		playerMaster [p, lv].shoot = sht;
		playerMaster [p, lv].physical = phy;
		playerMaster [p, lv].speed = spd;
		playerMaster [p, lv].nextExp = exp;
	}
	void setEnemyInfo(int p,float sht,float phy,float spd)
	{
		enemyMaster[p] = new PlayerMaster();
		enemyMaster [p].shoot = sht;
		enemyMaster [p].physical = phy;
		enemyMaster [p].speed = spd;
	}

	
	// table data
	void setMaster()
	{
		// 選手成長テーブル
		for (int i = 0; i <= 50; i++) {
			// Stats grow linearly, from 1.0× at level 0 to 3.0× at level 50, while nextExp grows
			// with the cube, so kind 0 at level 50 needs 400 × 27 = 10800.
			float s = i * 0.04f + 1f;
			float e = s * s * s;
			// ID : 0~13
			//                      shot   phys  spd     exp
			setMasterInfo (0, i, 120*s, 100*s,  90*s, 400*e);
			setMasterInfo (1, i, 100*s,  90*s, 115*s, 420*e);
			setMasterInfo (2, i, 100*s,  80*s, 120*s, 440*e);
			setMasterInfo (3, i,  75*s, 120*s, 100*s, 430*e);
			setMasterInfo (4, i,  80*s, 115*s, 110*s, 450*e);
			setMasterInfo (5, i, 150*s, 140*s, 150*s, 610*e);
			setMasterInfo (6, i, 120*s, 180*s, 160*s, 640*e);
			setMasterInfo (7, i, 210*s, 180*s, 170*s, 720*e);
			setMasterInfo (8, i, 200*s, 200*s, 200*s, 780*e);
			setMasterInfo (9, i, 210*s, 250*s, 245*s, 910*e);
			setMasterInfo (10,i, 180*s, 250*s, 220*s, 880*e);
			setMasterInfo (11,i, 220*s, 190*s, 280*s, 920*e);
			setMasterInfo (12,i, 240*s, 230*s, 210*s, 960*e);
			setMasterInfo (13,i, 260*s, 240*s, 220*s, 1000*e);
		}

		// 相手データ
		for (int i = 0; i <= 50; i++) {
			//				   shot       phys        spd
			setEnemyInfo (i, 50+i*10, 50+i*10, 50+i*10);
		}
	}
}
