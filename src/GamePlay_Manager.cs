/*
 * Awake stores this object in a static field and fills each manager reference left unset by
 * finding the object of that name. The static properties then hand those references and the run
 * state to other scripts. Every property reads through instance, so any use before this Awake runs
 * throws NullReferenceException.
 */
using UnityEngine;

namespace MergeAndRun
{
    /// <summary>
    /// Scene-wide hub for the GamePlay scene, made like Tutorial_Manager. Its Start starts the
    /// battle, the backgrounds and the distance count.
    /// </summary>
    public class GamePlay_Manager : MonoBehaviour
    {
        /// <summary>
        /// Unity does not serialize static fields, so this only ever holds the instance whose Awake
        /// ran last.
        /// </summary>
        [SerializeField]
        static GamePlay_Manager instance;

        [SerializeField]
        private Battle_Manager mBattle_Manager;
        [SerializeField]
        private Merge_Manager mMerge_Manager;
        [SerializeField]
        private BG_Manager mBG_Manager;
        [SerializeField]
        private GameOver_Manager mGameOver_Manager;
        [SerializeField]
        private GamePlay_UIManager mGamePlay_UIManager;
        /// <summary>
        /// Read and written through the static GamePlay_State property; GamePlay_UIManager's
        /// distance coroutine adds only in PLAY and exits at END.
        /// </summary>
        [SerializeField]
        private GAMEPLAY_STATE gamePlay_State;

        void Awake()
        {
            instance = this;

            // A reference set in the inspector wins; otherwise GameObject.Find needs an active
            // object with exactly this name, and if there is none, Find gives null and
            // GetComponent throws NullReferenceException.
            if (mBattle_Manager == null)
            {
                mBattle_Manager = GameObject.Find("Battle_Manager").GetComponent<Battle_Manager>();
            }

            if (mMerge_Manager == null)
            {
                mMerge_Manager = GameObject.Find("Merge_Manager").GetComponent<Merge_Manager>();
            }

            if (mBG_Manager == null)
            {
                mBG_Manager = GameObject.Find("BG_Manager").GetComponent<BG_Manager>();
            }

            if (mGameOver_Manager == null)
            {
                mGameOver_Manager = GameObject.Find("GameOver_Manager").GetComponent<GameOver_Manager>();
            }

            if (mGamePlay_UIManager == null)
            {
                mGamePlay_UIManager = GameObject.Find("GamePlay_UIManager").GetComponent<GamePlay_UIManager>();
            }
        }

        void Start()
        {
            // The creature and the backgrounds are placed before anything moves.
            GamePlay_State = GAMEPLAY_STATE.PLAY;

            Battle_Manager.Init();
            BG_Manager.Init();

            BG_Manager.Game_Start();
            Battle_Manager.Game_Start();
            // The distance count starts last, after the state is already PLAY, so its first 0.1 s
            // tick adds a metre.
            GamePlay_UIManager.Game_Start();
        }

        #region Properties
        public static Battle_Manager Battle_Manager
        {
            get { return instance.mBattle_Manager; }
        }

        public static Merge_Manager Merge_Manager
        {
            get { return instance.mMerge_Manager; }
        }

        public static BG_Manager BG_Manager
        {
            get { return instance.mBG_Manager; }
        }

        public static GameOver_Manager GameOver_Manager
        {
            get { return instance.mGameOver_Manager; }
        }

        public static GamePlay_UIManager GamePlay_UIManager
        {
            get { return instance.mGamePlay_UIManager; }
        }

        public static GAMEPLAY_STATE GamePlay_State
        {
            get { return instance.gamePlay_State; }
            // Any script can pause or end the run here; END stops the distance coroutine once its
            // current wait ends.
            set { instance.gamePlay_State = value; }
        }
        #endregion
    }
}
