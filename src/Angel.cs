/*
 * Moves one attacker from its spawn point toward the devil with a DOTween tween. When the tween
 * completes, it applies its HP as damage through Battle_Manager and then despawns itself. Init
 * must run before Angel_MoveTo_Devel, which creates the tween that every pause, resume and kill
 * method then drives. Two flags can hold the tween, one for a booster freeze and one for a devil
 * level-down. Each resume checks the other flag, so the unit walks again only when neither is set.
 */
using UnityEngine;
using DG.Tweening;

namespace MergeAndRun
{
    public class Angel : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _Angel;
        [SerializeField]
        private Animator angel_Anim;
        #region 변수

        [SerializeField]
        private int angel_HP;
        [SerializeField]
        private int angel_LV;
        /// <summary>
        /// Created by Angel_MoveTo_Devel. Init and Angel_Kill drop the reference, and the pause,
        /// resume and kill methods call straight into it.
        /// </summary>
        [SerializeField]
        private Tweener MoveTween;
        /// <summary>
        /// Level-down hold: set by Angel_Paused_LevelDown, cleared by Angel_Play_LevelDown and
        /// Init.
        /// </summary>
        [SerializeField]
        private bool isPaused;
        /// <summary>
        /// Set while booster 2 freezes this unit, independently of isPaused.
        /// </summary>
        [SerializeField]
        private bool isBoosterPaused;

        /// <summary>
        /// Freeze-in effect instance returned by Battle_Manager, kept so it can be despawned on
        /// thaw or on kill.
        /// </summary>
        [SerializeField]
        private Transform Booster2_eff;
        #endregion


        #region 기본 프로퍼티

        public int Angel_HP { get => angel_HP; set => angel_HP = value; }
        public bool IsPaused { get => isPaused; set => isPaused = value; }

        #endregion

        #region 기본 메서드
        private void Awake()
        {
            _Angel = transform.GetComponent<RectTransform>();
        }

        // Start is called before the first frame update
        void Start()
        {

        }
        public void Init(int level)
        {
            angel_LV = level;
            isPaused = false;
            isBoosterPaused = false;

            // The table is indexed from zero while levels start at 1, so level 3 reads index 2; a
            // level outside the table's range throws.
            Angel_HP = GamePlaydatas.ANGEL_HP_Arr[level - 1];

            // Only the reference is cleared here; the old tween itself is not killed.
            if (MoveTween != null)
            {
                MoveTween = null;
            }
        }
        public void Idle_Anim()
        {
            angel_Anim.ResetTrigger("Idle");
            angel_Anim.SetTrigger("Idle");
        }
        public void Walk_Anim()
        {
            angel_Anim.ResetTrigger("Walk");
            angel_Anim.SetTrigger("Walk");
        }
        #endregion

        #region 제어 관리

        public void Angel_MoveTo_Devel()
        {

            // Only x moves, to 60 units past the devil's x. Duration grows with level (2, 2.5, 3
            // seconds) on a linear ease, so a level-3 unit crosses the same gap at two-thirds the
            // speed of a level-1 one. Any other level leaves MoveTween unset.
            switch (angel_LV)
            {
                case 1:
                    MoveTween = _Angel.DOMoveX(GamePlay_Manager.Battle_Manager.Devil_Pos.x + 60, 2f).SetEase(Ease.Linear).OnComplete(Angel_Move_End);
                    break;
                case 2:
                    MoveTween = _Angel.DOMoveX(GamePlay_Manager.Battle_Manager.Devil_Pos.x + 60, 2.5f).SetEase(Ease.Linear).OnComplete(Angel_Move_End);
                    break;
                case 3:
                    MoveTween = _Angel.DOMoveX(GamePlay_Manager.Battle_Manager.Devil_Pos.x + 60, 3f).SetEase(Ease.Linear).OnComplete(Angel_Move_End);
                    break;
            }

        }
        void Angel_Move_End()
        {
            // Damage is skipped while booster 1 is active or a level-down is running, but the unit
            // despawns in every case, so arrivals in those states vanish without effect.
            if (GamePlaydatas.isUsingBooster_1 == false)
            {
                if (GamePlay_Manager.Battle_Manager.Devil_LevelDown == false)
                {
                    GamePlay_Manager.Battle_Manager.Collision_Devil_Angel(Angel_HP);
                    GamePlay_Manager.Battle_Manager.ShowAngel_Die_Effect(this._Angel.position);
                    MergeAndRun_Manager.Audio_Manager.AngelDie_Play();
                }
            }


            Angel_Collision_Despawn();
        }
        #endregion

        #region 아이템 사용시

        public void Angel_Paused_Booster()
        {
            isBoosterPaused = true;
            MoveTween.Pause();

            // The tween is paused even if a level-down already holds it; the effect handle is kept
            // for Angel_Play_Booster or Angel_Kill.
            Booster2_eff = GamePlay_Manager.Battle_Manager.Booster2_FreezeIn_Effect(this._Angel.position);
            Idle_Anim();
        }

        public void Angel_Play_Booster()
        {
            // Does nothing unless this unit is frozen, so a repeated call spawns no second thaw
            // effect.
            if (isBoosterPaused == true)
            {
                isBoosterPaused = false;
                // During a level-down the attacker stays paused; Angel_Play_LevelDown resumes it.
                if (isPaused == false)
                {
                    MoveTween.Play();
                    Walk_Anim();
                }
                GamePlay_Manager.Battle_Manager.Booster2_FreezeOut_Effect(Booster2_eff, this._Angel.position);
            }
        }

        #endregion
        //레벨 감소 연출시
        public void Angel_Paused_LevelDown()
        {
            // A tween that is not playing, such as one already frozen by booster 2, is left alone.
            // isPaused then stays false, and Angel_Play_LevelDown will not restart that unit.
            if (MoveTween.IsPlaying() == true)
            {
                if (isPaused == false && isBoosterPaused == false)
                {
                    isPaused = true;
                    MoveTween.Pause();
                    Idle_Anim();
                }
            }

        }

        public void Angel_Play_LevelDown()
        {
            // Resumes only a unit this level-down paused and that booster 2 has not frozen since.
            if (isPaused == true && isBoosterPaused == false)
            {
                MoveTween.Play();
                Walk_Anim();
            }
            // The level-down is over either way; a booster-frozen attacker walks on at its thaw.
            isPaused = false;
        }

        #region 파괴
        void Angel_Collision_Despawn()
        {
            // Called only from Angel_Move_End, after the tween has finished.
            GameUtils.DespawnPrefab(this.transform);
        }

        /// <summary>
        /// Only a running attacker shows the death effect; a paused one is despawned silently, its
        /// tween killed and any freeze effect released.
        /// </summary>
        public void Angel_Kill()
        {

            if (MoveTween.IsPlaying() == true)
            {
                GamePlay_Manager.Battle_Manager.ShowAngel_Die_Effect(this._Angel.position);
                
            }
            else if (isBoosterPaused == true)
            {
                GameUtils.DespawnPrefab(Booster2_eff);
            }
            // Killing without completing means OnComplete never fires, so Angel_Move_End and its
            // damage do not run for a killed unit.
            MoveTween.Kill(false);
            MoveTween = null;

            GameUtils.DespawnPrefab(this.transform);
        }




        #endregion
    }

}
