/*
 * Adds a level and an animator to the inherited drag behaviour. Init stores the level and
 * registers the devil as its own drag target. Scare_Anim clears and then sets the Scare trigger.
 */
using UnityEngine;

namespace MergeAndRun
{
    public class Tutorial_Merge_Devil : Tutorial_Merge
    {
        [SerializeField]
        private int devil_level;
        [SerializeField]
        private Animator devil_Anim;

        // Use this for initialization
        void Start()
        {

        }

        public void Scare_Anim()
        {
            devil_Anim.ResetTrigger("Scare");
            devil_Anim.SetTrigger("Scare");
        }

        public void Init(int level)
        {
            devilLevel = level;
            //controller의 devil transform 넘김
            devil_Transform(this);
        }

        #region Properties
        public int devilLevel
        {
            get
            {
                return devil_level;
            }

            set
            {
                devil_level = value;
            }
        }
        #endregion
    }
}
