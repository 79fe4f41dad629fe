/*
 * Holds one team's row in a standings table, with rank and totals.
 */
using UnityEngine;

public class ScoreSeat{
	public int rank;
	public int teamId;
	public int played;
	public int win;
	public int draw;
	public int loose;
	public int goalDefference;
	public int point;
}
