namespace TacticalSpacePC
{
    /// <summary>
    /// State shared by the whole game for the session.
    /// </summary>
    public static class TsGameData
    {
        public static GameState.GameStateManager MainGameStateManager;
        public static bool ShouldQuit;
        public static int ShotsFiredThisSession;
        public static bool DrawGravityLineDebug = false;
    }
}
