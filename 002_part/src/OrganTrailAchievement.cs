/// <summary>
/// One achievement: its name, the progress that unlocks it and the platform's id for it. A class,
/// so AchievementSystem's ERROR marker compares by reference.
/// </summary>
public class OrganTrailAchievement
{
    public AchievementManager.EAchievementNames achievement;
    public int unlockValue;
    public object platformData;
}
