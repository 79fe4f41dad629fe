using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs and read again on every access, and the master
/// tables. Each change is saved at once.
/// </summary>
public class DB
{
	public static readonly DB instance = new DB ();

	const int MAX_STAMINA = 5;
	static readonly TimeSpan RECOVER_TIME = TimeSpan.FromMinutes (30);

	DBTeam dbTeam = new DBTeam ();
	DBPlayerMaster dbPlayerMaster = new DBPlayerMaster ();

	/// <summary>
	/// The stage chosen in the dialog (1 to 50), read by the game scene.
	/// </summary>
	public int SelectedStageId { get; set; }
	/// <summary>
	/// The league Select.ToGameScene hands to the game scene.
	/// </summary>
	public int SelectedLeagueId { get; set; }

	/// <summary>
	/// Stages played so far, 0 to 50; the match code saves it.
	/// </summary>
	public int CleardStageId {
		get { return PlayerPrefs.GetInt ("ClearedStageId", 0); }
	}

	// The match code saves each played stage's goals under these two keys.
	int goalsAlly(int stage)
	{
		return PlayerPrefs.GetInt ("GoalsAlly" + stage, 0);
	}
	int goalsEnemy(int stage)
	{
		return PlayerPrefs.GetInt ("GoalsEnemy" + stage, 0);
	}

	public string GetScoreText(int stage)
	{
		return goalsAlly (stage) + " - " + goalsEnemy (stage);
	}

	public int GetGD(int stage)
	{
		return goalsAlly (stage) - goalsEnemy (stage);
	}

	public int CurrentColor {
		get { return PlayerPrefs.GetInt ("Color", 0); }
	}

	/// <summary>
	/// The squad slots that start, saved as "0,1,2,3,4".
	/// </summary>
	public int[] StartMembers {
		get { return PlayerPrefs.GetString ("StartMembers", "0,1,2,3,4").Split (',').Select (int.Parse).ToArray (); }
	}

	public PlayerMaster GetPlayerMasterInfo(int slot)
	{
		return dbPlayerMaster.getInfo (PlayerPrefs.GetInt ("PlayerType" + slot, slot), PlayerPrefs.GetInt ("PlayerLevel" + slot, 0));
	}

	public PlayerMaster GetEnemyMasterInfo(int stage)
	{
		return dbPlayerMaster.getInfoEnemy (stage);
	}

	public TeamInfo GetTeamInfo(int id)
	{
		return dbTeam.getInfo (id);
	}

	public int CurrentCoin {
		get { return PlayerPrefs.GetInt ("Coin", 0); }
	}

	public void AddCoin(int n)
	{
		PlayerPrefs.SetInt ("Coin", CurrentCoin + n);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// When the next stamina point started recovering; saved as DateTime ticks.
	/// </summary>
	public DateTime StartRecover {
		get { return new DateTime (long.Parse (PlayerPrefs.GetString ("StartRecover", "0"))); }
		private set { PlayerPrefs.SetString ("StartRecover", value.Ticks.ToString ()); }
	}

	/// <summary>
	/// Below 5, one point comes back for each full 30 minutes since StartRecover; the recovered
	/// points are saved and StartRecover moves on by 30 minutes for each.
	/// </summary>
	public int CurrentStamina {
		get {
			int stamina = PlayerPrefs.GetInt ("Stamina", MAX_STAMINA);
			if (stamina < MAX_STAMINA) {
				DateTime start = StartRecover;
				int recovered = Math.Min ((int)((DateTime.Now - start).Ticks / RECOVER_TIME.Ticks), MAX_STAMINA - stamina);
				if (recovered > 0) {
					stamina += recovered;
					PlayerPrefs.SetInt ("Stamina", stamina);
					StartRecover = start + TimeSpan.FromTicks (RECOVER_TIME.Ticks * recovered);
					PlayerPrefs.Save ();
				}
			}
			return stamina;
		}
	}

	/// <summary>
	/// Takes one point for a match; leaving 5 starts the recovery clock now.
	/// </summary>
	public void UseStamina()
	{
		int stamina = CurrentStamina;
		if (stamina == MAX_STAMINA) {
			StartRecover = DateTime.Now;
		}
		PlayerPrefs.SetInt ("Stamina", stamina - 1);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Adds stamina, which may pass 5; a bought addition is counted for the price.
	/// </summary>
	public void AddStamina(int n, bool bought)
	{
		PlayerPrefs.SetInt ("Stamina", CurrentStamina + n);
		if (bought) {
			PlayerPrefs.SetInt ("StaminaAdded", getCountStaminaAdded () + 1);
		}
		PlayerPrefs.Save ();
	}

	public int getCountStaminaAdded()
	{
		return PlayerPrefs.GetInt ("StaminaAdded", 0);
	}

	/// <summary>
	/// True on the first call of a calendar day: adds the coins and resets the purchase count.
	/// </summary>
	public bool IsLoginBonus(int coins)
	{
		string today = DateTime.Now.ToString ("yyyyMMdd");
		if (PlayerPrefs.GetString ("LoginDate", "") == today) {
			return false;
		}
		PlayerPrefs.SetString ("LoginDate", today);
		PlayerPrefs.SetInt ("StaminaAdded", 0);
		AddCoin (coins);
		return true;
	}

	/// <summary>
	/// True once, on the first call after all 50 stages are played: adds the coins.
	/// </summary>
	public bool IsAllClearBonus(int coins)
	{
		if (CleardStageId < 50 || PlayerPrefs.GetInt ("AllClearBonus", 0) == 1) {
			return false;
		}
		PlayerPrefs.SetInt ("AllClearBonus", 1);
		AddCoin (coins);
		return true;
	}

	/// <summary>
	/// The 12 rows of league season (1 to 5) after played rounds (0 to 10): team 0 and teams
	/// 10*(season-1)+1 to +11. In round r team 0 plays the stage's team with its saved score; the
	/// other ten play each other with seeded pseudo-random scores. Sorted gives rank order, else
	/// team order.
	/// </summary>
	public ScoreSeat[] GetScoreSeat(int season, int played, bool sorted)
	{
		int firstStage = 10 * (season - 1);
		ScoreSeat[] seats = new ScoreSeat[12];
		for (int i = 0; i < 12; i++) {
			seats [i] = new ScoreSeat ();
			seats [i].teamId = i == 0 ? 0 : firstStage + i;
		}
		for (int r = 1; r <= played; r++) {
			int ally = goalsAlly (firstStage + r);
			int enemy = goalsEnemy (firstStage + r);
			addResult (seats [0], ally, enemy);
			addResult (seats [r], enemy, ally);
			// The ten others, turned by the round, are paired from both ends.
			ScoreSeat[] others = seats.Skip (1).Where (s => s != seats [r]).ToArray ();
			for (int k = 0; k < 5; k++) {
				System.Random random = new System.Random (season * 1000 + r * 10 + k);
				int a = random.Next (4);
				int b = random.Next (4);
				addResult (others [(r + k) % 10], a, b);
				addResult (others [(r + 9 - k) % 10], b, a);
			}
		}
		ScoreSeat[] ranked = seats.OrderByDescending (s => s.point).ThenByDescending (s => s.goalDefference).ThenBy (s => s.teamId).ToArray ();
		for (int i = 0; i < 12; i++) {
			ranked [i].rank = i + 1;
		}
		return sorted ? ranked : seats;
	}

	void addResult(ScoreSeat seat, int goalsFor, int goalsAgainst)
	{
		seat.played++;
		seat.goalDefference += goalsFor - goalsAgainst;
		if (goalsFor > goalsAgainst) {
			seat.win++;
			seat.point += 3;
		} else if (goalsFor == goalsAgainst) {
			seat.draw++;
			seat.point += 1;
		} else {
			seat.loose++;
		}
	}

	/// <summary>
	/// Team 0's rank after the ten rounds of the league; league 0 (none finished) counts as 1.
	/// </summary>
	public int getRankCompLeague(int league)
	{
		if (league == 0) {
			return 1;
		}
		return GetScoreSeat (league, 10, false) [0].rank;
	}
}
