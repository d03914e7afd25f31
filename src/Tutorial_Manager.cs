/*
 * Ties the tutorial scene together. Awake stores this component in a static slot and fills any
 * empty inspector references by finding scene objects by name. The static properties then hand
 * those references to the drag, merge and step scripts. Start plays the background music, hides
 * every tutorial overlay and shows the first step panel. If the first protocol has not been sent
 * and the network status is verified, it also sends a member check request. Merges are routed
 * through devil_Merge to the merge manager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MergeAndRun
{
    public class Tutorial_Manager : MonoBehaviour
    {
        /// <summary>
        /// Tutorial_Manager Instance
        /// </summary>
        [SerializeField]
        static Tutorial_Manager instance;

        /// <summary>
        /// Battle_Manager
        /// </summary>
        [SerializeField]
        private Tutorial_Battle_Manager mTutorial_Battle_Manager;

        /// <summary>
        /// Merge_Manager
        /// </summary>
        [SerializeField]
        private Tutorial_Merge_Manager mTutorial_Merge_Manager;

        /// <summary>
        /// Tutorial_Step_Manager
        /// </summary>
        [SerializeField]
        private Tutorial_Step_Manager mTutorial_Step_Manager;

        [SerializeField]
        private Transform effect_Set;

        /// <summary>
        /// Gameplay_Camera
        /// </summary>
        [SerializeField]
        private Camera mCamera;

        void Awake()
        {
            // Every static accessor below reads through this reference, so they work only after
            // this Awake has run, and a second Tutorial_Manager waking later would replace it.
            instance = this;

            // Each lookup runs only when the inspector field is empty; GameObject.Find returns
            // null for a missing or inactive object, and the chained GetComponent or transform
            // access then throws.
            if (mTutorial_Battle_Manager == null)
            {
                mTutorial_Battle_Manager = GameObject.Find("Tutorial_Battle_Manager").GetComponent<Tutorial_Battle_Manager>();
            }

            if (mTutorial_Merge_Manager == null)
            {
                mTutorial_Merge_Manager = GameObject.Find("Tutorial_Merge_Manager").GetComponent<Tutorial_Merge_Manager>();
            }

            if (mTutorial_Step_Manager == null)
            {
                mTutorial_Step_Manager = GameObject.Find("Tutorial_Step_Manager").GetComponent<Tutorial_Step_Manager>();
            }

            if (effect_Set == null)
            {
                effect_Set = GameObject.Find("Effect_Set").transform;
            }

            if (mCamera == null)
            {
                mCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            }
        }

        // Use this for initialization
        void Start()
        {
            Init();

            // Init must run first because it hides every step panel, and Tutorial_Start then turns
            // only the first one back on.
            Tutorial_Start();

            // The member check is sent only when both conditions hold; otherwise Start ends here.
            if (!GamePlaydatas.isFirstProtocol_Send)
            {
                if (MergeAndRun_Manager.IRVManager.CurrentNetStatus == InternetReachabilityVerifier.Status.NetVerified)
                {
                    MergeAndRun_Manager.Protocol_Set.Protocol_check_member_Req();
                }
            }
        }

        public void Init()
        {
            MergeAndRun_Manager.Audio_Manager.BGM_Play();

            // Tutorial_Step_Manager here is the static property, not the type, so this call goes
            // through the instance reference set in Awake.
            Tutorial_Step_Manager.Init();
        }

        public void Tutorial_Start()
        {
            Tutorial_Step_Manager.Show_Tutorial_Step1();
        }

        /// <summary>
        /// get camera
        /// </summary>
        public static Camera GamePlay_Camera
        {
            get { return instance.mCamera; }
        }

        public static Tutorial_Battle_Manager Battle_Manager
        {
            get { return instance.mTutorial_Battle_Manager; }
        }

        public static Tutorial_Merge_Manager Merge_Manager
        {
            get { return instance.mTutorial_Merge_Manager; }
        }

        public static Tutorial_Step_Manager Tutorial_Step_Manager
        {
            get { return instance.mTutorial_Step_Manager; }
        }

        public static Transform Effect_Set
        {
            get { return instance.effect_Set; }
        }

        /// <summary>
        /// devil매니저에서 devil하나 선택
        /// merge매니저에서 devil_Set의 devil 중 하나 선택 
        /// 둘을 merge해서 새로운 devil 생성
        /// </summary>
        /// <param name="devil_1"> merge한 devil_1 </param>
        /// <param name="devil_2"> merge한 devil_2 </param>
        /// <param name="level"> merge한 devil 레벨 </param>
        public static void devil_Merge(RectTransform devil_1, RectTransform devil_2, int level, Vector3 pos)
        {
            //devil 사라짐
            Merge_Manager.DespawnDevil(devil_1, devil_2, level, pos);
            //devil 생성됨
        }
    }
}
