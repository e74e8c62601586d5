/*
 * Static holder of the game-wide managers, created once by InitManager in a fixed order. The order
 * is saved data, cars, audio (awaiting its clip loads), game manager, effects, game config,
 * missions, then ads. Callers must await InitManager before using these fields, which stay null
 * until assigned.
 */
using System.Threading.Tasks;
using AlnoLor;

namespace RaceGame
{
    /// <summary>
    /// 全局变量定义
    /// </summary>
    internal static class GlobalUnit
    {
        /// <summary>
        /// Key under which GameData is both loaded and saved.
        /// </summary>
        private static string _saveKey = "race_game_01";
        public static GameManager  gameManager;
        public static AudioManager audioManager;
        public static GameConfigData gameConfig;
        public static EffectManager effectManager;
        public static CarManager carManager;
        public static GameData gameData;
        public static MissionManager missionManager;
        public static ADManager adManager;

        public static async Task InitManager()
        {
            #region 读取本地数据

            try
            {
                // A failed read is swallowed and handled like missing data, so an unreadable save
                // starts with a new GameData.
                gameData = LTLocalData.instance.GetObj<GameData>(_saveKey);
            }
            catch
            {
                // 出现异常
            }
            if (gameData == null)
                gameData = new GameData();
            // SafeCheck runs on loaded and new data alike.
            gameData.SafeCheck();

            #endregion 读取本地数据

            carManager  = new CarManager();
            carManager.Init();

            audioManager = new AudioManager();
            audioManager.Init();
            await audioManager.LoadAudios(
                (int) EAudioType.MAIN_MUSIC,
                (int) EAudioType.BGM_MUSIC,
                (int) EAudioType.BTN_HANDLE,
                (int) EAudioType.ADD_SPEED,
                (int) EAudioType.DIAMOND_MAIN,
                (int) EAudioType.NO_SPEND,
                (int) EAudioType.ADD_ITEM,
                (int) EAudioType.OPEN_UI,
                (int) EAudioType.CLOSE_UI
                );
            gameManager = new GameManager();
            effectManager = new EffectManager();
            // gameConfig is still null while the game manager and effect manager are constructed.
            gameConfig =await LTRes.instance.LoadData<GameConfigData>("Assets/_data/config/game_config.asset");
            missionManager = new MissionManager();
            missionManager.Init();
            adManager = new ADManager();
            adManager.LoadRewardVideo();

        }

        /// <summary>
        /// 存储全部数据
        /// </summary>
        public static void SaveAllData()
        {
            // Writes gameData under the save key, then asks the store to persist everything.
            LTLocalData.instance.SaveObj(_saveKey, gameData);
            LTLocalData.instance.SaveAll();
        }
    }
}
