using UnityEngine;

/// <summary>
/// A player's rank as LevelController works it out from the total XP. LevelController keeps one
/// and overwrites its fields on every update.
/// </summary>
public class RankInfo
{
	public int totalXp;
	public int xpDoneThisLevel;
	public int xpLeftThisLevel;
	public int level;
	public int nextLevel;
	public Sprite rankIcon;
	public Sprite nextRankIcon;
}
