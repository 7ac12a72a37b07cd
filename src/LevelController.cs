using MiniFramework;

public class LevelController : MonoSingleton<LevelController>
{
    public float curFood;
    public int nextTime;
    public int enemyDeadNum;
    public int enemyHeroDeadNum;

    // Read from the player's current level, so a new level's countdown uses its own time.
    public LevelInfo levelInfo => MonoSingleton<DataManager>.Instance.GetLevelInfo(MonoSingleton<DataManager>.Instance.playerData.curLevelId);

    void Awake()
    {
        Reset();
    }

    public void Reset()
    {
        enemyDeadNum = 0;
        enemyHeroDeadNum = 0;
        nextTime = levelInfo.time;
    }
}
