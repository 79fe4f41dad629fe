/*
 * Builds a fixed team list at construction and returns entries by id through getInfo. Each entry
 * holds a formation index, a name, a color string, and coin and experience rewards. Entry 0 has
 * zero rewards and is the only entry SetMyFormation changes. setTeamInfo does not set speed,
 * colliderRadius or gkSaveRatio, so they stay 0 unless set elsewhere.
 */
using UnityEngine;

public class TeamInfo{
	public int formationId;
	public float speed;
	public float colliderRadius;
	public float gkSaveRatio;	// GKのセービング確率
	public string name;
	public string color;
	public int achieveCoin;	// ゲーム攻略状況
	public int achieveExp;
}

public class DBTeam
{
	/// <summary>
	/// setTeams fills only ids 0–51, so getInfo on 52–100 returns null, and any id outside 0–100
	/// throws IndexOutOfRangeException.
	/// </summary>
	public TeamInfo[] teamInfo = new TeamInfo[101];

	public DBTeam()
	{
		setTeams ();
	}

	public TeamInfo getInfo(int tid)
	{
		return teamInfo [tid];
	}

	public void SetMyFormation(int fid)
	{
		// This edits the shared TeamInfo object in place, so a reference already returned for id 0
		// also sees the new formation.
		teamInfo [0].formationId = fid;
	}

	// new team
	void setTeamInfo(int id,int fid,string nm,string cl,int c,int e)
	{
		// A new object replaces any earlier entry at the same id, so a repeated id keeps only the
		// values from its last call.
		teamInfo[id] = new TeamInfo();
		teamInfo [id].formationId = fid;
		teamInfo [id].name = nm;
		teamInfo [id].color = cl;
		teamInfo [id].achieveCoin = c;
		teamInfo [id].achieveExp = e;
	}
	
	// table data
	void setTeams()
	{
		setTeamInfo(  0,4,"FGD FC",		"0",	0,  0);
		// Rewards rise with id: achieveExp is 450 + 50×id (id 1 gives 500, id 51 gives 3000).
		// achieveCoin is 20 for ids 1–10 and rises by 5 every ten ids to 40 for ids 41–49, then
		// jumps to 50 and 60 for ids 50 and 51.
		setTeamInfo(  1,0,"BULGAM FC",	"red",	20,500);
		setTeamInfo(  2,1,"DAFAM",		"blue",	20,550);
		setTeamInfo(  3,2,"UAWFET",		"yellow",20,600);
		setTeamInfo(  4,3,"KUZO AC",	"orange",20,650);
		setTeamInfo(  5,0,"YUM FC",		"blue",	20,700);
		setTeamInfo(  6,1,"GINT FC",	"yellow",20,750);
		setTeamInfo(  7,2,"WABANK",		"red",	20,800);
		setTeamInfo(  8,3,"SAKYM",		"eb",	20,850);
		setTeamInfo(  9,0,"ZAGDED FC",	"yellow",20,900);
		setTeamInfo( 10,1,"STYEP",		"red",	20,950);
		setTeamInfo( 11,2,"BASTW FC",	"blue",	25,1000);
		setTeamInfo( 12,3,"SANSE FC",	"orange",25,1050);
		setTeamInfo( 13,1,"ROWUNEL",	"yellow",25,1100);
		setTeamInfo( 14,3,"CHAEQO",		"eb",	25,1150);
		setTeamInfo( 15,0,"KGAKUE",		"green",25,1200);
		setTeamInfo( 16,2,"LINQU FC",	"eb",	25,1250);
		setTeamInfo( 17,1,"RAMRO",		"red",	25,1300);
		setTeamInfo( 18,3,"SPID AC",	"green",25,1350);
		setTeamInfo( 19,0,"BCNMN",		"blue",	25,1400);
		setTeamInfo( 20,2,"KWQH",		"eb",	25,1450);
		setTeamInfo( 21,3,"IAWX FC",	"orange",30,1500);
		setTeamInfo( 22,2,"FIANDG",		"green",30,1550);
		setTeamInfo( 23,1,"EONQD",		"red",	30,1600);
		setTeamInfo( 24,0,"ENSMM",		"blue",	30,1650);
		setTeamInfo( 25,3,"POKWMA",		"red",	30,1700);
		setTeamInfo( 26,2,"WRN FC",		"blue",	30,1750);
		setTeamInfo( 27,1,"NPDDQU",		"red",	30,1800);
		setTeamInfo( 28,0,"UNDIMR",		"yellow",30,1850);
		setTeamInfo( 29,1,"SMDSQ FC",	"blue",	30,1900);
		setTeamInfo( 30,2,"QUDNA",		"red",	30,1950);
		setTeamInfo( 31,3,"YBEFFE",		"blue",	35,2000);
		setTeamInfo( 32,0,"VXVXG",		"purple",35,2050);
		setTeamInfo( 33,1,"GHQSZ",		"red",	35,2100);
		setTeamInfo( 34,2,"TUMN AC",	"orange",35,2150);
		setTeamInfo( 35,3,"WRNDHA",		"blue",	35,2200);
		setTeamInfo( 36,0,"PUNFS",		"red",	35,2250);
		setTeamInfo( 37,1,"OHWE FC",	"green",35,2300);
		setTeamInfo( 38,2,"MYLFZ",		"eb",	35,2350);
		setTeamInfo( 39,3,"NOHZLT",		"green",35,2400);
		setTeamInfo( 40,0,"HOIHOE",		"orange",35,2450);
		setTeamInfo( 41,2,"DHSCS",		"blue",	40,2500);
		setTeamInfo( 42,3,"YOGO FC",	"red",	40,2550);
		setTeamInfo( 43,1,"DIFCY",		"yellow",40,2600);
		setTeamInfo( 44,2,"HTAIHT",		"blue",	40,2650);
		setTeamInfo( 45,0,"ESLKT FC",	"blue",	40,2700);
		setTeamInfo( 46,3,"OWMD AC",	"purple",40,2750);
		setTeamInfo( 47,1,"UQBKT",		"blue",	40,2800);
		setTeamInfo( 48,2,"VPBPXP",		"red",	40,2850);
		setTeamInfo( 49,0,"ZBG",		"eb",	40,2900);
		setTeamInfo( 50,3,"SUDO FC",	"red",	50,2950);
		setTeamInfo( 51,0,"BULGAM FC",	"red",	60,3000);
	}
}
