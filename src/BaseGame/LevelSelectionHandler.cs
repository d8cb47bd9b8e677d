namespace BaseGame
{
    /// <summary>
    /// Level numbers are 1-based. currentLevel is the level being played, set by GameManager.Awake;
    /// unlockedLevels mirrors the saved progress (GameEnums.levelsCompleted) while UiHandler raises it.
    /// </summary>
    public static class LevelSelectionHandler
    {
        public static int currentLevel = 1;
        public static int unlockedLevels = 1;
    }
}
