namespace BaseGame
{
    /// <summary>
    /// Page indexes in UIHandlerBase.pages. The Game scene's pages are 0 HUD, 1 fail, 2 level
    /// complete, 3 continue, 4 pause, 5 upgrade, 6 fish unlock and 7 store; the menu's home page is 0.
    /// </summary>
    public enum Pages
    {
        GamePlayPage = 0,
        HomePage = 0,
        NextLevelPage = 0,
        LevelCompletePage = 2,
        PausePage = 4,
        Store = 7
    }
}
