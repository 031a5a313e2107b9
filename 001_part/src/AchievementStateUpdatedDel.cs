/*
 * Declares a callback type that receives an achievement ID and an unlocked flag.
 */
using UnityEngine;


public delegate void AchievementStateUpdatedDel(int AchievementID, bool bUnlocked);
