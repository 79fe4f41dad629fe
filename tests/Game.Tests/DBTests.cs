/*
 * xUnit tests of the DB singleton's save-backed rules, each run on its own empty PlayerPrefs file:
 * the league table built from saved goals, the promotion rank, stamina recovery and spending, the
 * daily login and all-clear coin bonuses, and the Star icon. The constructor points PlayerPrefs at
 * a new temporary path and Dispose deletes it. PlayerPrefs and DB.instance are static, so this
 * isolation holds only because the assembly-wide setting runs the tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DBTests : IDisposable
{
	public DBTests()
	{
		// A fresh, missing save file for every test.
		PlayerPrefs.FilePath = Path.Combine (Path.GetTempPath (), "dbtests-" + Guid.NewGuid () + ".txt");
	}

	public void Dispose()
	{
		// File.Delete does not throw when the file does not exist, so this also works for tests
		// that only read and never wrote a file.
		File.Delete (PlayerPrefs.FilePath);
	}

	/// <summary>
	/// Stores one stage's result under the per-stage keys that the league table reads, with
	/// GoalsAlly as team 0's goals; e.g. saveScore(11, 3, 1) records a 3 - 1 win at stage 11.
	/// </summary>
	static void saveScore(int stage, int ally, int enemy)
	{
		PlayerPrefs.SetInt ("GoalsAlly" + stage, ally);
		PlayerPrefs.SetInt ("GoalsEnemy" + stage, enemy);
	}

	[Fact]
	public void LeagueTableCountsTheSavedMatchesOfTeam0()
	{
		// League 2 is stages 11 to 20: four wins, three draws, three losses.
		int[,] scores = { {3,1}, {2,0}, {1,1}, {0,2}, {4,0}, {0,0}, {1,3}, {2,1}, {2,2}, {0,1} };
		// Stage 11 + r holds row r, so team 0 scores 15 and concedes 11, a goal difference of 4,
		// and earns 4 × 3 + 3 = 15 points.
		for (int r = 0; r < 10; r++) saveScore (11 + r, scores [r, 0], scores [r, 1]);

		// The second argument is the number of rounds counted, and true switches from team-id
		// order to rank order.
		ScoreSeat[] byTeam = DB.instance.GetScoreSeat (2, 10, false);
		ScoreSeat[] byRank = DB.instance.GetScoreSeat (2, 10, true);

		Assert.Equal (new[] { 0, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21 }, byTeam.Select (s => s.teamId));
		ScoreSeat mine = byTeam [0];
		Assert.Equal (new[] { 10, 4, 3, 3, 4, 15 }, new[] { mine.played, mine.win, mine.draw, mine.loose, mine.goalDefference, mine.point });
		Assert.All (byTeam, s => Assert.Equal (10, s.played));
		Assert.All (byTeam, s => Assert.Equal (3 * s.win + s.draw, s.point));
		// Across all twelve teams the goal differences cancel and every win is another team's
		// loss, so the generated results agree with team 0's saved ones.
		Assert.Equal (0, byTeam.Sum (s => s.goalDefference));
		Assert.Equal (byTeam.Sum (s => s.win), byTeam.Sum (s => s.loose));
		// Ranks run from 1 to 12 with no shared places.
		Assert.Equal (Enumerable.Range (1, 12), byRank.Select (s => s.rank));
		// The other teams' scores are generated the same way on every call.
		Assert.Equal (byRank.Select (s => s.teamId), DB.instance.GetScoreSeat (2, 10, true).Select (s => s.teamId));
		Assert.Equal (mine.rank, DB.instance.getRankCompLeague (2));
	}

	[Fact]
	public void RanksGoByPointsThenGoalDifferenceThenTeamId()
	{
		for (int season = 1; season <= 5; season++) {
			ScoreSeat[] rows = DB.instance.GetScoreSeat (season, 10, true);
			for (int i = 1; i < 12; i++) {
				ScoreSeat a = rows [i - 1], b = rows [i];
				Assert.True (a.point > b.point
					|| (a.point == b.point && a.goalDefference > b.goalDefference)
					|| (a.point == b.point && a.goalDefference == b.goalDefference && a.teamId < b.teamId));
			}
		}
		// Before any round all are level, so the team ids give the order.
		Assert.Equal (Enumerable.Range (41, 11).Prepend (0), DB.instance.GetScoreSeat (5, 0, true).Select (s => s.teamId));
		// A 0-0 draw leaves team 0 and team 1 level on points and goal difference.
		saveScore (1, 0, 0);
		ScoreSeat[] round1 = DB.instance.GetScoreSeat (1, 1, false);
		// The tie goes to the lower id, so team 0 ranks directly above team 1.
		Assert.Equal (round1 [0].rank + 1, round1 [1].rank);
	}

	[Fact]
	public void PromotionRankIsTeam0sFinalRank()
	{
		// With nothing saved, getRankCompLeague(0) gives 1.
		Assert.Equal (1, DB.instance.getRankCompLeague (0));
		for (int stage = 1; stage <= 10; stage++) saveScore (stage, 9, 0);
		Assert.Equal (1, DB.instance.getRankCompLeague (1));
		for (int stage = 1; stage <= 10; stage++) saveScore (stage, 0, 9);
		// Ten 0 - 9 defeats leave team 0 last of the twelve.
		Assert.Equal (12, DB.instance.getRankCompLeague (1));
	}

	[Fact]
	public void StaminaRecoversOnePointPerHalfHourUpTo5()
	{
		DateTime start = DateTime.Now.AddMinutes (-65);
		PlayerPrefs.SetInt ("Stamina", 2);
		PlayerPrefs.SetString ("StartRecover", start.Ticks.ToString ());

		// 65 minutes hold two whole half hours, so stamina goes from 2 to 4, and that value is
		// written back to the save.
		Assert.Equal (4, DB.instance.CurrentStamina);
		Assert.Equal (4, PlayerPrefs.GetInt ("Stamina"));
		// The clock moves on by the 60 minutes used, not to now, so the 5 spare minutes count
		// toward the next point.
		Assert.Equal (start.AddMinutes (60), DB.instance.StartRecover);

		PlayerPrefs.SetString ("StartRecover", DateTime.Now.AddHours (-5).Ticks.ToString ());
		// Five hours would give ten points, but the total stops at 5.
		Assert.Equal (5, DB.instance.CurrentStamina);
	}

	[Fact]
	public void UsingStaminaAt5StartsTheClock()
	{
		// A fresh save starts at 5 stamina, so this spend starts recovery from now.
		DB.instance.UseStamina ();

		Assert.Equal (4, DB.instance.CurrentStamina);
		Assert.InRange (DateTime.Now - DB.instance.StartRecover, TimeSpan.Zero, TimeSpan.FromMinutes (1));
	}

	[Fact]
	public void LoginBonusPaysOncePerDayAndResetsPurchases()
	{
		// Bought stamina can go past 5: 5 + 5 + 5 = 15, and each call with true counts as one
		// purchase.
		DB.instance.AddStamina (5, true);
		DB.instance.AddStamina (5, true);
		Assert.Equal (15, DB.instance.CurrentStamina);
		Assert.Equal (2, DB.instance.getCountStaminaAdded ());

		// The first call of the day pays 30 coins and clears the purchase count; a second call on
		// the same day pays nothing.
		Assert.True (DB.instance.IsLoginBonus (30));
		Assert.Equal (0, DB.instance.getCountStaminaAdded ());
		Assert.False (DB.instance.IsLoginBonus (30));
		Assert.Equal (30, DB.instance.CurrentCoin);
	}

	[Fact]
	public void AllClearBonusPaysOnceAfterStage50()
	{
		// Having stage 49 cleared is not enough: the bonus needs ClearedStageId 50 and is paid
		// only once.
		PlayerPrefs.SetInt ("ClearedStageId", 49);
		Assert.False (DB.instance.IsAllClearBonus (1000));
		PlayerPrefs.SetInt ("ClearedStageId", 50);
		Assert.True (DB.instance.IsAllClearBonus (1000));
		Assert.False (DB.instance.IsAllClearBonus (1000));
		Assert.Equal (1000, DB.instance.CurrentCoin);
	}

	[Fact]
	public void StarsLightOnePerGoalOfAWinUpTo3()
	{
		GameObject[] stars = { new GameObject ("star"), new GameObject ("star"), new GameObject ("star") };
		Star star = new GameObject ("icon").AddComponent<Star> ();
		Scene.Set (star, "stars", stars);
		star.gameObject.SetActive (false);

		// Four goals light only 3 stars and also reactivate the hidden icon; a value of 0 turns
		// every star off.
		Assert.Equal (3, star.SetStar (4));
		Assert.All (stars, s => Assert.True (s.activeSelf));
		Assert.True (star.gameObject.activeSelf);
		Assert.Equal (0, star.SetStar (0));
		Assert.All (stars, s => Assert.False (s.activeSelf));
	}
}
