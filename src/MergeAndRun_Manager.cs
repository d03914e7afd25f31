/*
 * Awake stores the instance statically, keeps its object alive across scene loads, and fills each
 * unset part reference by finding an object of that name. The static properties return those
 * references to any scene's scripts. The parts are built as children of this object, so they
 * survive scene loads with it.
 */
using UnityEngine;

namespace MergeAndRun
{
    /// <summary>
    /// The hub kept across scenes, made like Tutorial_Manager: its static properties read the single
    /// instance set in Awake.
    /// </summary>
    public class MergeAndRun_Manager : MonoBehaviour
    {
        /// <summary>
        /// Unity does not serialize static fields, so this holds whichever instance ran Awake last.
        /// </summary>
        [SerializeField]
        static MergeAndRun_Manager instance;

        [SerializeField]
        private Audio_Manager mAudio_Manager;
        [SerializeField]
        private AdsManager mAdsManager;
        [SerializeField]
        private InternetReachabilityVerifier mIRVManager;
        [SerializeField]
        private Protocol_Set mProtocol_Set;
        [SerializeField]
        private Scene_Manager mScene_Manager;

        void Awake()
        {
            instance = this;
            // Keeps this object and its children through SceneManager.LoadScene; Unity applies
            // this only to a root object.
            DontDestroyOnLoad(gameObject);

            // GameObject.Find sees only active objects; if none has this name, Find gives null and
            // GetComponent throws NullReferenceException.
            if (mAudio_Manager == null)
            {
                mAudio_Manager = GameObject.Find("Audio_Manager").GetComponent<Audio_Manager>();
            }

            if (mAdsManager == null)
            {
                mAdsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
            }

            if (mIRVManager == null)
            {
                mIRVManager = GameObject.Find("InternetReachabilityVerifier").GetComponent<InternetReachabilityVerifier>();
            }

            if (mProtocol_Set == null)
            {
                mProtocol_Set = GameObject.Find("Protocol_Set").GetComponent<Protocol_Set>();
            }

            if (mScene_Manager == null)
            {
                mScene_Manager = GameObject.Find("Scene_Manager").GetComponent<Scene_Manager>();
            }
        }

        #region Properties
        /// <summary>
        /// Reads through instance, so using any of these properties before this Awake runs throws
        /// NullReferenceException.
        /// </summary>
        public static Audio_Manager Audio_Manager
        {
            get { return instance.mAudio_Manager; }
        }

        public static AdsManager AdsManager
        {
            get { return instance.mAdsManager; }
        }

        public static InternetReachabilityVerifier IRVManager
        {
            get { return instance.mIRVManager; }
        }

        public static Protocol_Set Protocol_Set
        {
            get { return instance.mProtocol_Set; }
        }

        public static Scene_Manager Scene_Manager
        {
            get { return instance.mScene_Manager; }
        }
        #endregion
    }
}
