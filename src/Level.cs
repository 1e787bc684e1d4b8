/// <summary>
/// One entry of LevelsInfo.levels.
/// </summary>
[System.Serializable]
public class Level {
    public int clearReward;
    public int rewardPerHeadshot;
    public Weapon recommendedWeapon;
}
