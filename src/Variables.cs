/*
 * Shared static fields: rate count, game mode and depleted spell id.
 */
namespace TapLegend
{
    public static class Variables
    {
        public static int rateCount;
        public static GameManager.GameMode _gameMode;
        public static int depletedSpellID;
    }
}
