/*
 * Fills a 12-row league table UI from the score sheet given by DB.instance.GetScoreSeat, and moves
 * highlight bars onto the rows of the player's team and a named opponent. PrepareList must run
 * first: it caches each row's Text cells and emblem Image, which SetList, GetRank and SetLowBg all
 * read. Rows are spaced 60 units apart, so a rank maps to a y offset of -60 times that rank.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class RankList : MonoBehaviour {

	/// <summary>
	/// Each of the 12 rows needs children named rank, team, pld, w, d, l, gd, pt and emblem, or the
	/// lookups in PrepareList fail.
	/// </summary>
	[SerializeField] GameObject[] rows = new GameObject[12];
    /// <summary>
    /// The second index is the column: 0 rank, 1 team name, then 2 played through 7 points.
    /// </summary>
    Text[,] listTexts = new Text[12,8];
    Image[] emblems = new Image[12];
    [SerializeField] RectTransform bgSpeedFc;
    [SerializeField] RectTransform bgEnemy;
    [SerializeField] GameObject riseLine;

	public void PrepareList()
	{
		for (int i = 0; i < 12; i++) {
			listTexts[i,0] = rows[i].transform.FindChild("rank").GetComponent<Text >();
			listTexts[i,1] = rows[i].transform.FindChild("team").GetComponent<Text >();
			listTexts[i,2] = rows[i].transform.FindChild("pld").GetComponent<Text >();
			listTexts[i,3] = rows[i].transform.FindChild("w").GetComponent<Text >();
			listTexts[i,4] = rows[i].transform.FindChild("d").GetComponent<Text >();
			listTexts[i,5] = rows[i].transform.FindChild("l").GetComponent<Text >();
			listTexts[i,6] = rows[i].transform.FindChild("gd").GetComponent<Text >();
			listTexts[i,7] = rows[i].transform.FindChild("pt").GetComponent<Text >();
			emblems[i] = rows[i].transform.FindChild("emblem").GetComponent<Image >();
		}
	}

	public void SetList(int season, int played){
		ScoreSeat[] results = DB.instance.GetScoreSeat(season, played, true);
		
		for (int i = 0; i < 12; i++) {
            listTexts[i, 0].text = results[i].rank.ToString();
            // Team id 0 is the player's own team, whose emblem is picked by the current colour
            // rather than by id.
            if (results[i].teamId == 0)
            {
                emblems[i].sprite = Resources.Load<Sprite>("texture/emblem/emblem_0_" + DB.instance.CurrentColor.ToString());
            }
            else
            {
                emblems[i].sprite = Resources.Load<Sprite>("texture/emblem/emblem_" + results[i].teamId.ToString());
            }
            listTexts[i, 1].text = DB.instance.GetTeamInfo(results[i].teamId).name;
			listTexts[i,2].text = results[i].played.ToString();
			listTexts[i,3].text = results[i].win.ToString();
			listTexts[i,4].text = results[i].draw.ToString();
			listTexts[i,5].text = results[i].loose.ToString();
			listTexts[i,6].text = results[i].goalDefference.ToString();
			listTexts[i,7].text = results[i].point.ToString();
		}
        // Single throws unless exactly one entry has teamId 0. For example, rank 3 puts the bar at
        // y = -180.
        int myRank = results.Where(r => r.teamId == 0).Single().rank;
        bgSpeedFc.anchoredPosition = new Vector2(bgSpeedFc.anchoredPosition.x, -60f * myRank);
        // The rise line is hidden only in season 5.
        riseLine.SetActive(season != 5);
    }

    public string GetRank(string name)
    {
        for(int i = 0; i < 12; i++)
        {
            // This matches on the shown team name, so SetList must already have filled the table.
            // An empty string is returned when no row matches.
            if(listTexts[i,1].text == name)
            {
                return listTexts[i, 0].text;
            }
        }
        return string.Empty;
    }

    public int GetMyRankByLeague(int s, int pl = 10)
    {
        // The pl parameter defaults to 10 matches played.
        ScoreSeat[] results = DB.instance.GetScoreSeat(s, pl, true);
        return results.Where(r => r.teamId == 0).Single().rank;
    }

    public void SetLowBg(string name)
    {
        // int.Parse throws FormatException when the name is not in the table, because GetRank then
        // returns an empty string.
        int rank = int.Parse(GetRank(name));
        bgEnemy.anchoredPosition = new Vector2(bgEnemy.anchoredPosition.x, -60f * rank);

    }
}
