/*
 * Declares a callback type that receives an integer score rank and a float score.
 */
using UnityEngine;


public delegate void LeaderboardScoreUpdatedDel(int InScoreRank, float InScore);
