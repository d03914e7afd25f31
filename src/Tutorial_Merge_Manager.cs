/*
 * Runs the tutorial's merge board. It spawns devils by prefab name into Devil_Set, plays a short
 * effect for each one, and keeps GamePlaydatas.CURRENT_DEVIL_COUNT matched to spawns and despawns.
 * Check_Devil_Timer fills a gauge over the configured spawn time and then calls Game_Start, which
 * spawns a level-1 devil. Set_Tutorial_Step_4 adds two more devils for the merge lesson, and
 * DespawnDevil replaces a merged pair with a level-2 devil. The Area_* markers bound the board,
 * and their world positions are exposed to the drag code.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MergeAndRun
{
    public class Tutorial_Merge_Manager : MonoBehaviour
    {
        [SerializeField]
        private RectTransform Devil_Set;
        [SerializeField]
        private RectTransform Effect_Set;

        /// <summary>
        /// devil 생성 영역 각 위치 init
        /// </summary>
        [SerializeField]
        private RectTransform Area_Top;
        [SerializeField]
        private RectTransform Area_Bottom;
        [SerializeField]
        private RectTransform Area_Left;
        [SerializeField]
        private RectTransform Area_Right;

        [SerializeField]
        private RectTransform Devil_Gauge;

        [SerializeField]
        private RectTransform Tutorial_Pos1;
        [SerializeField]
        private RectTransform Tutorial_Pos2;
        [SerializeField]
        private RectTransform Tutorial_Pos3;

        /// <summary>
        /// Empty inspector fields fall back to name lookups; a missing or inactive object makes
        /// Find return null, and the GetComponent call then throws.
        /// </summary>
        void Awake()
        {
            if (Devil_Set == null)
            {
                Devil_Set = GameObject.Find("Devil_Set").GetComponent<RectTransform>();
            }

            if (Area_Top == null)
            {
                Area_Top = GameObject.Find("Merge_Area_Top").GetComponent<RectTransform>();
            }

            if (Area_Bottom == null)
            {
                Area_Bottom = GameObject.Find("Merge_Area_Bottom").GetComponent<RectTransform>();
            }

            if (Area_Left == null)
            {
                Area_Left = GameObject.Find("Merge_Area_Left").GetComponent<RectTransform>();
            }

            if (Area_Right == null)
            {
                Area_Right = GameObject.Find("Merge_Area_Right").GetComponent<RectTransform>();
            }

            if (Devil_Gauge == null)
            {
                Devil_Gauge = GameObject.Find("Devil_Gauge").GetComponent<RectTransform>();
            }

            if (Tutorial_Pos1 == null)
            {
                Tutorial_Pos1 = GameObject.Find("Tutorial_Pos1").GetComponent<RectTransform>();
            }

            if (Tutorial_Pos2 == null)
            {
                Tutorial_Pos2 = GameObject.Find("Tutorial_Pos2").GetComponent<RectTransform>();
            }

            if (Tutorial_Pos3 == null)
            {
                Tutorial_Pos3 = GameObject.Find("Tutorial_Pos3").GetComponent<RectTransform>();
            }

            if (Effect_Set == null)
            {
                Effect_Set = GameObject.Find("Merge_Effect_Set").GetComponent<RectTransform>();
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        public void Init()
        {
            
        }

        public void Game_Start()
        {
            // Finger hint 2 replaces the arrow only on step 1, which Hide_Tutorial_Step1 sets
            // before starting the gauge.
            if (Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step == 1)
            {
                Tutorial_Manager.Tutorial_Step_Manager.Hide_Arrow();
                Tutorial_Manager.Tutorial_Step_Manager.Show_Finger2();
            }

            SpawnDevil_Lv1(Tutorial_Pos1.position);
        }

        public void Set_Tutorial_Step_4()
        {
            SpawnDevil_Lv1(Tutorial_Pos2.position);
            SpawnDevil_Lv1(Tutorial_Pos3.position);

            Tutorial_Manager.Tutorial_Step_Manager.Show_Finger4();
        }

        public void SpawnDevil(int level, Vector3 pos)
        {
            // The prefab name is built from the level, so level 3 loads Tutorial_Merge_Devil_lv3,
            // and a prefab must exist for each level passed in.
            RectTransform created_devil = GameUtils.SpawnPrefab("Tutorial_Merge_Devil_lv" + level, Devil_Set, pos, Vector3.one).GetComponent<RectTransform>();

            // The devil grows from zero scale to full size in 0.2 seconds with an OutBack ease,
            // overshooting slightly before it settles.
            created_devil.localScale = Vector3.zero;
            created_devil.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);

            SpawnAndDespawnEffect(created_devil.position);

            //get my_controller
            Tutorial_Merge_Devil devil = created_devil.GetComponent<Tutorial_Merge_Devil>();

            // Init records the level and makes the devil its own drag target; without it the drag
            // code has no devil to read.
            devil.Init(level);
            
            // Every spawn adds one to the shared count, which DespawnDevil and the battle feed
            // subtract from.
            GamePlaydatas.CURRENT_DEVIL_COUNT++;
        }

        public void SpawnDevil_Lv1(Vector3 pos)
        {
            RectTransform created_devil = GameUtils.SpawnPrefab("Tutorial_Merge_Devil_lv1", Devil_Set, pos, Vector3.one).GetComponent<RectTransform>();

            created_devil.localScale = Vector3.zero;
            created_devil.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);

            SpawnAndDespawnEffect(created_devil.position);

            Tutorial_Merge_Devil devil = created_devil.GetComponent<Tutorial_Merge_Devil>();

            devil.Init(1);

            GamePlaydatas.CURRENT_DEVIL_COUNT++;
        }

        public void SpawnDevil_Lv2(Vector3 pos)
        {
            RectTransform created_devil = GameUtils.SpawnPrefab("Tutorial_Merge_Devil_lv2", Devil_Set, pos, Vector3.one).GetComponent<RectTransform>();

            created_devil.localScale = Vector3.zero;
            created_devil.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);

            SpawnAndDespawnEffect(created_devil.position);

            Tutorial_Merge_Devil devil = created_devil.GetComponent<Tutorial_Merge_Devil>();

            devil.Init(2);

            GamePlaydatas.CURRENT_DEVIL_COUNT++;
        }

        /// <summary>
        /// Merge된 두 devil despawn 하고 새로운 devil 생성
        /// </summary>
        /// <param name="pos">생성 위치</param>
        public void DespawnDevil(RectTransform devil_1, RectTransform devil_2, int level, Vector3 pos)
        {
            // Two devils leave and one arrives: the count drops by 2 here and rises by 1 in
            // SpawnDevil_Lv2, a net change of -1.
            GameUtils.DespawnPrefab(devil_1);
            GameUtils.DespawnPrefab(devil_2);
            GamePlaydatas.CURRENT_DEVIL_COUNT -= 2;

            // The replacement is always level 2 whatever level was merged; level is used only for
            // the sound check, as level + 1.
            SpawnDevil_Lv2(pos);

            MergeAndRun_Manager.Audio_Manager.Devil_Spawn_Level_Check(level + 1);
        }

        /// <summary>
        /// devil 만들 때 터지는 특수효과
        /// </summary>
        private void SpawnAndDespawnEffect(Vector3 _pos)
        {
            // Started by name, so each spawn runs its own timed effect and several effects can
            // overlap.
            StartCoroutine("SpawnAndDespawnEffect_Coroutine", _pos);
        }

        IEnumerator SpawnAndDespawnEffect_Coroutine(Vector3 _pos)
        {
            // The effect appears at twice normal scale at the devil's position and is removed
            // after 0.7 seconds.
            Transform effect_tr = GameUtils.SpawnPrefab("devil_spawn_anim", Effect_Set, _pos, new Vector3(2,2,2));
            yield return new WaitForSeconds(0.7f);
            GameUtils.DespawnPrefab(effect_tr);
        }

        public void Check_Devil_Timer()
        {
            StartCoroutine("devilMaker");
        }

        IEnumerator devilMaker()
        {
            // The gauge's X scale tweens linearly to 1 over the spawn time chosen by
            // DISTANCE_VALANCE_Idx. The wait below uses the same time, so the spawn lands when the
            // gauge is full.
            Devil_Gauge.DOScaleX(1f, GamePlaydatas.DEVIL_SPAWN_TIME_Arr[GamePlaydatas.DISTANCE_VALANCE_Idx]).SetEase(Ease.Linear);

            yield return new WaitForSeconds(GamePlaydatas.DEVIL_SPAWN_TIME_Arr[GamePlaydatas.DISTANCE_VALANCE_Idx]);

            // Resetting X to 0 readies the gauge for the next cycle.
            Devil_Gauge.localScale = new Vector3(0, 1, 1);

            Game_Start();
        }

        private Vector3 Make_Devil_Position()
        {
            int x, y;

            // Random.Range on ints excludes the upper bound, and the casts truncate toward zero.
            // With edges at -2.7 and 3.9 the range becomes -2..3, giving x from -2 to 2.
            x = Random.Range((int)Area_Left.position.x, (int)Area_Right.position.x);
            y = Random.Range((int)Area_Bottom.position.y, (int)Area_Top.position.y);

            return new Vector3(x, y, 0);
        }

        private int Make_Devil_Level(int rate)
        {
            int lv = 0;

            // Returns one more than the first index whose threshold is at least rate, or 0 if rate
            // exceeds every threshold; with thresholds 50, 80, 100, a rate of 65 gives 2.
            for (int i = 0; i < GamePlaydatas.DEVIL_LEVEL_RATE.Length; i++)
            {
                if (rate <= GamePlaydatas.DEVIL_LEVEL_RATE[i])
                {
                    lv = i + 1;
                    break;
                }
            }

            return lv;
        }

        private bool Check_Timer_Bool()
        {
            bool _isCheck = false;

            // True only while the game has not ended and the board holds fewer devils than
            // MAX_DEVIL_COUNT.
            if (GamePlay_Manager.GamePlay_State != GAMEPLAY_STATE.END && GamePlaydatas.CURRENT_DEVIL_COUNT < GamePlaydatas.MAX_DEVIL_COUNT)
            {
                _isCheck = true;
            }
            else
            {
                _isCheck = false;
            }

            return _isCheck;
        }


        #region Properties
        public Transform Devil_Set_Transform
        {
            get
            {
                return Devil_Set;
            }
        }

        /// <summary>
        /// World-space positions of the boundary markers, compared against pointer positions
        /// converted through the gameplay camera.
        /// </summary>
        public float Area_Left_PosX
        {
            get
            {
                return Area_Left.position.x;
            }
        }

        public float Area_Right_PosX
        {
            get
            {
                return Area_Right.position.x;
            }
        }

        public float Area_Bottom_PosY
        {
            get
            {
                return Area_Bottom.position.y;
            }
        }
        #endregion
    }
}
