/*
 * Holds a spawned devil's animator, HP gauge and level label. After each spawn, Battle_Manager
 * reads the gauge and label to update them and calls the trigger methods to switch animation, with
 * Init starting the walk. Each trigger method clears its trigger before setting it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MergeAndRun
{
    public class Battle_Devil : MonoBehaviour
    {
        [SerializeField]
        private Animator devil_Anim;
        [SerializeField]
        Image devil_HP_Gauge;
        [SerializeField]
        Text devil_Level_Text;

        public Image Devil_HP_Gauge { get => devil_HP_Gauge; }
        public Text Devil_Level_Text { get => devil_Level_Text; }

        public void Init()
        {
            Walk_Anim();
        }
        #region Animation

        public void Hit_Anim()
        {
            devil_Anim.ResetTrigger("Hit");
            devil_Anim.SetTrigger("Hit");  
        }

        public void Die_Anim()
        {
            devil_Anim.ResetTrigger("Die");
            devil_Anim.SetTrigger("Die");
        }

        public void Idle_Anim()
        {
            devil_Anim.ResetTrigger("Idle");
            devil_Anim.SetTrigger("Idle");
        }

        public void Walk_Anim()
        {
            devil_Anim.ResetTrigger("Walk");
            devil_Anim.SetTrigger("Walk");
        }

        public void LevelDown_Anim()
        {
            devil_Anim.ResetTrigger("LevelDown");
            devil_Anim.SetTrigger("LevelDown");
        }

        #endregion


    }

}
