/*
 * Plain static fields, not constants, so any script can change them and a change lasts across
 * scene loads; nothing here resets them.
 */
namespace MergeAndRun
{
    /// <summary>
    /// The game's balance tables and the state shared across scenes. Arrays are read at
    /// DISTANCE_VALANCE_Idx or ANGEL_VALANCE_Idx, level tables at level - 1.
    /// </summary>
    public static class GamePlaydatas
    {
        public static int MAX_DEVIL_LEVEL = 5;
        public static int DEVIL_START_LEVEL = 1;
        /// <summary>
        /// One entry per level, 1 to MAX_DEVIL_LEVEL: level 3 reads index 2, 500 HP.
        /// </summary>
        public static int[] DEVIL_HP_Arr = { 300, 400, 500, 600, 700 };

        public static int CURRENT_DEVIL_COUNT = 0;
        public static int MAX_DEVIL_COUNT = 12;
        public static float[] DEVIL_SPAWN_TIME_Arr = { 3f, 2.5f, 2f };
        public static int[] DEVIL_LEVEL_RATE = { 60, 90, 100 };

        public static int[] ANGEL_HP_Arr = { 10, 20, 30 };
        public static float[] ANGEL_RESPAWN_TIME_Arr = { 3f, 2.5f, 2f };
        public static int[] ANGEL_HP_1_RATE_Arr = { 60, 50, 40 };
        public static int[] ANGEL_HP_2_RATE_Arr = { 30, 30, 35 };
        /// <summary>
        /// Every array read at these two indexes has three entries, so each index must stay in 0 to
        /// 2.
        /// </summary>
        public static int DISTANCE_VALANCE_Idx = 0;
        public static int ANGEL_VALANCE_Idx = 0;
        public static float[] RECORD_DISTANCE_Arr = { 300, 1000, 2000 };

        public static float BG_MOVE_SPEED_1 = 4f;
        public static float BG_MOVE_SPEED_2 = 1f;
        public static float BG_MOVE_SPEED_3 = 6f;

        public static bool isUsingBooster_1 = false;
        public static bool isUsingBooster_2 = false;

        /// <summary>
        /// GameOver_Manager adds one per finished game; nothing here resets it.
        /// </summary>
        public static int Interstitial_Count = 0;
        public static int Interstitial_ViewCount = 2;

        public static bool isFirstProtocol_Send = false;
    }
}
