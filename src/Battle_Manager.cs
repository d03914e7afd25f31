/*
 * Runs the battle between one devil and a stream of attackers. It owns the devil's level and HP,
 * respawns the devil prefab whenever the level changes, spawns attackers under angel_Pos on a
 * timer and resolves each attacker's arrival. A merge raises the level and an arrival subtracts
 * the attacker's HP; an arrival that exhausts the HP drops one level, and one that exhausts it at
 * level 1 ends the game. GamePlay_Manager.GamePlay_State is the shared switch: a level-down sets
 * PAUSE for one second, and game over sets END, which stops spawning and merges. Init must run
 * before Game_Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MergeAndRun
{
    public class Battle_Manager : MonoBehaviour
    {
        /// <summary>
        /// Parent and spawn point of the devil prefab; its x is the attackers' target.
        /// </summary>
        [SerializeField]
        private RectTransform devil_Pos;
        /// <summary>
        /// Parent of every live attacker; the level-down and game-over loops walk its children.
        /// </summary>
        [SerializeField]
        private RectTransform angel_Pos;
        [SerializeField]
        private RectTransform hit_Pos;
        [SerializeField]
        private RectTransform Area_Top;
        [SerializeField]
        private RectTransform Area_Bottom;
        [SerializeField]
        private RectTransform Area_Left;
        [SerializeField]
        private RectTransform Area_Right;
        [SerializeField]
        private RectTransform Main_Devil; // Transform을 담는 변수
        [SerializeField]
        private Battle_Devil Main_Devil_Component;  //현재 배틀 몬스터의 Component를 고정변수
        [SerializeField]
        Image Devil_HP_Gauge;
        [SerializeField]
        Text Devil_Level_Text;

        /// <summary>
        /// Used both as the prefab name suffix and as a 1-based index into the HP table.
        /// </summary>
        [SerializeField]
        private int devil_Level;
        /// <summary>
        /// Remaining HP of the current level, reset to the table value on every respawn.
        /// </summary>
        [SerializeField]
        private int devil_HP;
        /// <summary>
        /// True only during the one second of Devil_LevelDown_Coroutine; attackers arriving then
        /// deal no damage.
        /// </summary>
        [SerializeField]
        private bool devil_LevelDown;
        [SerializeField]
        private int Min_Devil_LV1_Count;
        #region 기본 메서드

        private void Awake()
        {
            // Each reference falls back to a scene lookup by object name when not assigned; if no
            // object has that name, Find returns null and the GetComponent call throws.
            if (devil_Pos == null)
            {
                devil_Pos = GameObject.Find("Devil_Position").GetComponent<RectTransform>();
            }
            if (angel_Pos == null)
            {
                angel_Pos = GameObject.Find("Angel_Position").GetComponent<RectTransform>();
            }
            if (hit_Pos == null)
            {
                hit_Pos = GameObject.Find("Hit_Position").GetComponent<RectTransform>();
            }

            if (Area_Top == null)
            {
                Area_Top = GameObject.Find("Battle_Area_Top").GetComponent<RectTransform>();
            }
            if (Area_Bottom == null)
            {
                Area_Bottom = GameObject.Find("Battle_Area_Bottom").GetComponent<RectTransform>();
            }
            if (Area_Left == null)
            {
                Area_Left = GameObject.Find("Battle_Area_Left").GetComponent<RectTransform>();
            }
            if (Area_Right == null)
            {
                Area_Right = GameObject.Find("Battle_Area_Right").GetComponent<RectTransform>();
            }
            if (Main_Devil == null)
            {
                Main_Devil = GameObject.Find("Devil_Position").GetComponent<RectTransform>();
            }

        }

        // Start is called before the first frame update
        void Start()
        {

        }

        public void Init()
        {
            // Prefab names are "Battle_Devil_lv" plus the level, so each level needs its own
            // prefab; for example, start level 2 spawns Battle_Devil_lv2.
            GameUtils.DespawnPrefab(Main_Devil);
            Main_Devil = null;
            Main_Devil = GameUtils.SpawnPrefab("Battle_Devil_lv" + GamePlaydatas.DEVIL_START_LEVEL, devil_Pos, devil_Pos.position, Vector3.one).GetComponent<RectTransform>();
            Main_Devil_Component = Main_Devil.GetComponent<Battle_Devil>();
            Main_Devil_Component.Init();
            Devil_Level = GamePlaydatas.DEVIL_START_LEVEL;
            Main_Devil_HP = Get_Level_HP(Devil_Level);
            // The gauge and label belong to the new prefab, so they are fetched before the gauge
            // is set.
            Get_HP_Image();
            Set_Devil_HP_Gauge();
        }
        #endregion

        #region 제어 메서드
        public void Game_Start()
        {
            Angel_Maker();



        }
        public void Devil_Merge()
        {
            // Merges are ignored once the game has ended.
            if (GamePlay_Manager.GamePlay_State != GAMEPLAY_STATE.END)
            {
                MergeAndRun_Manager.Audio_Manager.LevelUp_Play();
                GameUtils.DespawnPrefab(Main_Devil);

                Main_Devil = null;


                // The level rises before the spawn so the new prefab and HP come from the next
                // level.
                Devil_Level += 1;

                MergeAndRun_Manager.Audio_Manager.Devil_Spawn_Level_Check(Devil_Level);

                // While booster 1 is active the new devil spawns at 1.8 times normal scale.
                if (GamePlaydatas.isUsingBooster_1 == false)
                {
                    Main_Devil = GameUtils.SpawnPrefab("Battle_Devil_lv" + Devil_Level, devil_Pos, devil_Pos.position, Vector3.one).GetComponent<RectTransform>();
                }
                else
                {
                    Main_Devil = GameUtils.SpawnPrefab("Battle_Devil_lv" + Devil_Level, devil_Pos, devil_Pos.position, new Vector3(1.8f, 1.8f, 1.8f)).GetComponent<RectTransform>();
                }



                Main_Devil_Component = Main_Devil.GetComponent<Battle_Devil>();
                Main_Devil_Component.Init();
                Main_Devil_HP = Get_Level_HP(Devil_Level);
                Get_HP_Image();
                Set_Devil_HP_Gauge();

                // The level-up effect is placed 50 units above the new devil and removed after one
                // second.
                StartCoroutine("Merge_Effect", Main_Devil.position);
            }


        }
        IEnumerator Merge_Effect(Vector3 _pos)
        {
            Transform _eff = GameUtils.SpawnPrefab("levelup", GamePlay_Manager.GamePlay_UIManager.Effect_Set, new Vector3(_pos.x, _pos.y + 50, _pos.z), Vector3.one);
            yield return new WaitForSeconds(1f);
            GameUtils.DespawnPrefab(_eff);
        }
        public void Collision_Devil_Angel(int angel_HP)
        {
            MergeAndRun_Manager.Audio_Manager.Collision_Play();

            // A level-1 devil whose HP the hit would exhaust ends the game. Otherwise the hit is
            // either subtracted or, when it would exhaust a higher level, costs one level.
            if (GameEndCheck(angel_HP) == false)
            {
                // The test is strictly greater: with 5 HP, a 4-HP attacker leaves 1, but a 5-HP
                // one drops the level. Leftover damage is not carried over, since the new level
                // starts at full table HP.
                if (Main_Devil_HP > angel_HP)
                {
                    Main_Devil_HP -= angel_HP;
                    Set_Devil_HP_Gauge();
                    Main_Devil_Component.Hit_Anim();


                }
                else
                {
                    MergeAndRun_Manager.Audio_Manager.LevelDown_Play();
                    GameUtils.DespawnPrefab(Main_Devil);

                    Main_Devil = null;

                    Devil_Level -= 1;
                    Main_Devil = GameUtils.SpawnPrefab("Battle_Devil_lv" + Devil_Level, devil_Pos, devil_Pos.position, Vector3.one).GetComponent<RectTransform>();
                    Main_Devil_Component = Main_Devil.GetComponent<Battle_Devil>();
                    Main_Devil_Component.Init();
                    Main_Devil_HP = Get_Level_HP(Devil_Level);
                    Get_HP_Image();
                    Set_Devil_HP_Gauge();
                    StartCoroutine("Devil_LevelDown_Coroutine");



                    GamePlay_Manager.Merge_Manager.Set_Merge_Devils_Scare();


                }
            }
            else
            {
                GamePlay_Manager.BG_Manager.isBGMoving = false;
                Main_Devil_Component.Die_Anim();
                // HP is still reduced here so the gauge reflects the losing hit.
                Main_Devil_HP -= angel_HP;
                Set_Devil_HP_Gauge();
                StartCoroutine("GameOver_Setting");
            }


            // The hit effect plays for every arrival, including the game-ending one.
            StartCoroutine("ShowHit_Effect");
        }

        IEnumerator Devil_LevelDown_Coroutine()
        {
            // PAUSE stops the background scroll and attacker spawning for one second, and
            // attackers already walking are halted by the coroutine started below.
            devil_LevelDown = true;
            GamePlay_Manager.GamePlay_State = GAMEPLAY_STATE.PAUSE;

            Main_Devil_Component.LevelDown_Anim();

            StartCoroutine("LevelDown_Angel_Stop_Coroutine");

            yield return new WaitForSeconds(1f);

            GamePlay_Manager.GamePlay_State = GAMEPLAY_STATE.PLAY;
            devil_LevelDown = false;
        }

        IEnumerator LevelDown_Angel_Stop_Coroutine()
        {
            // Attackers are paused now and resumed after the same one second.
            int count = GamePlay_Manager.Battle_Manager.Angel_Pos.childCount;

            for (int i = 0; i < count; i++)
            {
                GamePlay_Manager.Battle_Manager.Angel_Pos.GetChild(i).GetComponent<Angel>().Angel_Paused_LevelDown();
            }

            yield return new WaitForSeconds(1f);

            // The child count is read again since the set of attackers may have changed during the
            // wait.
            count = GamePlay_Manager.Battle_Manager.Angel_Pos.childCount;

            for (int i = 0; i < count; i++)
            {
                GamePlay_Manager.Battle_Manager.Angel_Pos.GetChild(i).GetComponent<Angel>().Angel_Play_LevelDown();
            }

        }

        IEnumerator GameOver_Setting()
        {
            // END is set right after clearing the attackers, which ends the spawn loop at its next
            // check and blocks further merges; the results screen follows four seconds later.
            Angel_All_Despawn();
            GamePlay_Manager.GamePlay_State = GAMEPLAY_STATE.END;
            yield return new WaitForSeconds(4f);

            GamePlay_Manager.GameOver_Manager.GameOver_Setting();

            // Once the counter reaches its threshold it is reset to zero and an interstitial is
            // played.
            if (GamePlaydatas.Interstitial_Count >= GamePlaydatas.Interstitial_ViewCount)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    GamePlaydatas.Interstitial_Count = 0;
                    MergeAndRun_Manager.AdsManager.PlayInterstitial(false);
                }
                else
                {
                    GamePlaydatas.Interstitial_Count = 0;
                    MergeAndRun_Manager.AdsManager.PlayInterstitial(false);
                }
            }

        }

        IEnumerator ShowHit_Effect()
        {
            Transform _hit_eff = GameUtils.SpawnPrefab("Hit", hit_Pos, hit_Pos.position, Vector3.one);


            yield return new WaitForSeconds(0.5f);

            GameUtils.DespawnPrefab(_hit_eff);

        }

        public void ShowAngel_Die_Effect(Vector3 _pos)
        {
            StartCoroutine("ShowAngel_Die_Effect_Coroutine", _pos);
        }

        IEnumerator ShowAngel_Die_Effect_Coroutine(Vector3 _pos)
        {
            // Parented under the UI effect layer, raised 50 units and despawned after one second,
            // independently of the attacker that triggered it.
            Transform _die_eff = GameUtils.SpawnPrefab("angel_ghost", GamePlay_Manager.GamePlay_UIManager.Effect_Set, new Vector3(_pos.x, _pos.y + 50, _pos.z), Vector3.one);


            yield return new WaitForSeconds(1f);

            GameUtils.DespawnPrefab(_die_eff);

        }

        //Booster 2사용시 빙결효과
        public Transform Booster2_FreezeIn_Effect(Vector3 _pos)
        {
            // The caller keeps the returned instance and hands it back to
            // Booster2_FreezeOut_Effect, which despawns it.
            return GameUtils.SpawnPrefab("Booster_freeze_in", GamePlay_Manager.GamePlay_UIManager.Effect_Set, _pos, Vector3.one);
        }

        /// <param name="_beforeEff"> 이전 이펙트</param>
        /// <param name="_pos"> 해동 되는 신성 몬스터의 Pos </param>
        public void Booster2_FreezeOut_Effect(Transform _beforeEff, Vector3 _pos)
        {
            GameUtils.DespawnPrefab(_beforeEff);

            // The thaw effect replaces the freeze effect and is despawned after two seconds.
            Transform _eff = GameUtils.SpawnPrefab("Booster_freeze_out", GamePlay_Manager.GamePlay_UIManager.Effect_Set, _pos, Vector3.one);

            StartCoroutine("Booster2_FreezeOut_Effect_Coroutine", _eff);
        }

        IEnumerator Booster2_FreezeOut_Effect_Coroutine(Transform _eff)
        {

            yield return new WaitForSeconds(2f);

            GameUtils.DespawnPrefab(_eff);
        }

        #endregion
        #region Angel Creates Methods
        public void Angel_All_Despawn()
        {

            // The count is taken once; each pass kills whatever child is at index 0.
            int count = angel_Pos.childCount;

            for (int i = 0; i < count; i++)
            {
                angel_Pos.GetChild(0).GetComponent<Angel>().Angel_Kill();
            }

        }
        public void Angel_Maker()
        {
            StartCoroutine("Angel_Maker_Coroutine");
        }
        IEnumerator Angel_Maker_Coroutine()
        {
            Transform _angel = null;
            int _angel_lv = 0;



            while (GamePlay_Manager.GamePlay_State != GAMEPLAY_STATE.END)
            {
                // The wait is re-read each pass, so a change to DISTANCE_VALANCE_Idx applies from
                // the next spawn; the END check happens only after the wait.
                yield return new WaitForSeconds(GamePlaydatas.ANGEL_RESPAWN_TIME_Arr[GamePlaydatas.DISTANCE_VALANCE_Idx]);

                // No attacker spawns while paused or while booster 2 is active, but the loop keeps
                // waiting.
                if (GamePlay_Manager.GamePlay_State == GAMEPLAY_STATE.PLAY && GamePlaydatas.isUsingBooster_2 == false)
                {
                    _angel_lv = Set_Angel_LV();

                    // Higher levels spawn larger: scale 0.6, 0.8 and 1 for levels 1 to 3.
                    switch (_angel_lv)
                    {
                        case 1:
                            _angel = GameUtils.SpawnPrefab("Angel_lv" + _angel_lv, angel_Pos, angel_Pos.position, new Vector3(0.6f, 0.6f, 0.6f));
                            break;
                        case 2:
                            _angel = GameUtils.SpawnPrefab("Angel_lv" + _angel_lv, angel_Pos, angel_Pos.position, new Vector3(0.8f, 0.8f, 0.8f));
                            break;
                        case 3:
                            _angel = GameUtils.SpawnPrefab("Angel_lv" + _angel_lv, angel_Pos, angel_Pos.position, Vector3.one);
                            break;
                    }


                    // Init has to precede Angel_MoveTo_Devel, which picks the duration from the
                    // level Init stores.
                    _angel.GetComponent<Angel>().Init(_angel_lv);
                    _angel.GetComponent<Angel>().Angel_MoveTo_Devel();
                }
            }


        }

        int Set_Angel_LV()
        {
            int _angel_lv = 0;

            // Until the player's current record reaches the threshold at ANGEL_VALANCE_Idx, every
            // attacker is level 1.
            if (GamePlaydatas.RECORD_DISTANCE_Arr[GamePlaydatas.ANGEL_VALANCE_Idx] > GamePlay_Manager.GamePlay_UIManager.User_Current_Record)
            {
                _angel_lv = 1;
            }
            else
            {
                // Random.Range with int bounds excludes the maximum, so rnd runs from 1 to 100.
                // With rates 50 and 30, rolls 1-50 give level 1, 51-80 level 2 and 81-100 level 3.
                int rnd = Random.Range(1, 101);

                if (rnd <= GamePlaydatas.ANGEL_HP_1_RATE_Arr[GamePlaydatas.DISTANCE_VALANCE_Idx])
                {
                    rnd = 0;
                }
                else if (rnd <= GamePlaydatas.ANGEL_HP_1_RATE_Arr[GamePlaydatas.DISTANCE_VALANCE_Idx] + GamePlaydatas.ANGEL_HP_2_RATE_Arr[GamePlaydatas.DISTANCE_VALANCE_Idx])
                {
                    rnd = 1;
                }
                else
                {
                    rnd = 2;
                }

                _angel_lv = rnd + 1;

            }




            return _angel_lv;
        }


        #endregion

        #region 기본 프로퍼티

        public Transform Main_Devil_Transfom { get => Main_Devil; }
        public float Area_Bottom_PosY { get => Area_Bottom.position.y; }
        public int Devil_Level { get => devil_Level; set => devil_Level = value; }
        public int Main_Devil_HP { get => devil_HP; set => devil_HP = value; }
        public Vector3 Devil_Pos { get => devil_Pos.position; }
        public Vector3 Hit_Pos { get => hit_Pos.position; }
        public Transform Angel_Pos { get => angel_Pos; }
        public bool Devil_LevelDown { get => devil_LevelDown; }

        #endregion

        #region 메서드

        public void Main_Devil_Idle_Anim()
        {
            Main_Devil_Component.Idle_Anim();
        }

        public void Main_Devil_Walk_Anim()
        {
            Main_Devil_Component.Walk_Anim();
        }

        //현재 배틀 몬스터 체력 불러오기
        int Get_Level_HP(int level)
        {
            // Levels are 1-based, so level 1 reads index 0.
            return GamePlaydatas.DEVIL_HP_Arr[level - 1];
        }


        #endregion

        #region 메시지 호출

        //현재 배틀 몬스터 체력UI 불러오기
        void Get_HP_Image()
        {
            // Both UI elements belong to the current devil prefab, so this must run after every
            // respawn and before Set_Devil_HP_Gauge.
            Devil_HP_Gauge = Main_Devil_Component.Devil_HP_Gauge;
            Devil_Level_Text = Main_Devil_Component.Devil_Level_Text;

            Devil_Level_Text.text = Devil_Level.ToString();
        }
        void Set_Devil_HP_Gauge()
        {
            // Reduces to HP divided by the level's table HP: with table 10 and 4 HP left, 100 *
            // (1/10) / 100 * 4 = 0.4.
            Devil_HP_Gauge.fillAmount = (100 * (1f / Get_Level_HP(Devil_Level)) / 100) * Main_Devil_HP;
        }
        #endregion

        #region 매치3 제어

        public bool GameEndCheck(int angel_HP)
        {
            // Only a level-1 devil can lose; at higher levels an exhausting hit costs a level
            // instead.
            if (Devil_Level == 1)
            {
                if (Main_Devil_HP <= angel_HP)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }


}
