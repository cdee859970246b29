/*
 * Turns the player's stored total experience into a level, progress within that level and rank
 * icons, and caches them in one RankInfo. Start publishes the instance through the static current
 * and builds that cache. AddXP adds to the saved total and recomputes, and GetRankInfo hands out
 * the same cached object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelController : MonoBehaviour {
    public static LevelController current;
    protected RankInfo myRank;
    public Sprite[] rankIcons;

	// Use this for initialization
	void Start () {
        // Other scripts reach the controller through this static, and the last instance to run
        // Start replaces it.
        current = this;
        
        // myRank is created only here, so AddXP and UpdateRankInfo need Start to have run first.
        myRank = new RankInfo();

        // Update the rank data;
        UpdateRankInfo();
	}
	
	

    public void AddXP(ObscuredInt xp) {
        // The rank is recomputed from the saved total, not from the xp passed in.
        ObscuredInt total_xp = UPlayerPrefs.GetInt(List.total_xp_key);
        ObscuredInt new_total_xp = total_xp + xp;
        UPlayerPrefs.SetInt(List.total_xp_key, new_total_xp);

        // Update the rank data;
        UpdateRankInfo();
    }

    public RankInfo GetRankInfo() {
        return myRank;
    }

    public void UpdateRankInfo() {

        ObscuredInt total_xp = 0;
        ObscuredInt xp_done_this_level = 0;
        ObscuredInt xp_left_this_level = 0;
        ObscuredInt level = 0;
        ObscuredInt next_level = 0;
        total_xp = UPlayerPrefs.GetInt(List.total_xp_key);

        ObscuredInt temp_total = total_xp;
        ObscuredInt lvl = 0;
        // Each level's cost is subtracted in turn, and a total of zero or less leaves level 0 with
        // no progress. With costs of 100 and 200, a total of 250 ends at level 1 with 150 done and
        // 50 left.
        while(temp_total > 0) {
            // Because of the strict >, an exact fit stays at the lower level, so 100 XP against a
            // cost of 100 gives 100 done and 0 left. Reaching level_max also ends the climb and
            // keeps the remainder as progress.
            if(temp_total - GetLevelXp(lvl) > 0 && lvl < List.level_max) {
                temp_total -= GetLevelXp(lvl);
                lvl++;
            } else {
                xp_done_this_level = temp_total;
                xp_left_this_level = GetLevelXp(lvl) - temp_total;
                break;
            }
        }

        level = lvl;

        // From level_max upward, both level and next level are held at level_max.
        if(level < List.level_max) {
            next_level = level + 1;
        } else {
            next_level = List.level_max;
            level = List.level_max;
        }



        myRank.totalXp = total_xp;
        myRank.xpDoneThisLevel = xp_done_this_level;
        myRank.xpLeftThisLevel = xp_left_this_level;
        myRank.level = level;
        myRank.nextLevel = next_level;
        myRank.rankIcon = GetRankIcon(level);

        if (next_level >= 100) {
            myRank.nextRankIcon = rankIcons[12];
        } else if (next_level >= 90) {
            myRank.nextRankIcon = rankIcons[11];
        } else if (next_level >= 80) {
            myRank.nextRankIcon = rankIcons[10];
        } else if(next_level >= 70) {
            myRank.nextRankIcon = rankIcons[9];
        } else if (next_level >= 60) {
            myRank.nextRankIcon = rankIcons[8];
        } else if(next_level >= 50) {
            myRank.nextRankIcon = rankIcons[7];
        } else if(next_level >= 40) {
            myRank.nextRankIcon = rankIcons[6];
        } else if(next_level >= 40) {
            myRank.nextRankIcon = rankIcons[5];
        } else if(next_level >= 30) {
            myRank.nextRankIcon = rankIcons[4];
        }else if(next_level >= 20) {
            myRank.nextRankIcon = rankIcons[3];
        }else if(next_level >= 10) {
            myRank.nextRankIcon = rankIcons[2];
        }else if(next_level >= 5) {
            myRank.nextRankIcon = rankIcons[1];
        }else if(next_level >= 0) {
            myRank.nextRankIcon = rankIcons[0];
        }
        
        
        
    }

    /// <summary>
    /// Thresholds are checked from the highest down, so level 37 gets rankIcons[4]. Levels of 100
    /// or more need at least 13 sprites.
    /// </summary>
    public Sprite GetRankIcon(int level) {
        if(level >= 100) {
            return rankIcons[12];
        } else if(level >= 90) {
            return rankIcons[11];
        } else if(level >= 80) {
            return rankIcons[10];
        } else if(level >= 70) {
            return rankIcons[9];
        } else if(level >= 60) {
            return rankIcons[8];
        }else if(level >= 50) {
            return rankIcons[7];
        } else if(level >= 40) {
            return rankIcons[6];
        } else if(level >= 40) {
            return rankIcons[5];
        } else if(level >= 30) {
            return rankIcons[4];
        } else if(level >= 20) {
            return rankIcons[3];
        } else if(level >= 10) {
            return rankIcons[2];
        } else if(level >= 5) {
            return rankIcons[1];
        } else if(level >= 0) {
            return rankIcons[0];
        }
        return rankIcons[0];
    }

    public int GetLevelXp(ObscuredInt level) {
        // Levels past the table reuse its last entry's cost.
        if(level < List.levelXp.Length) {
            return List.levelXp[level];
        } else {
            return List.levelXp[List.levelXp.Length-1];
        }

    }
}
