using UnityEngine;

namespace MergeAndRun
{
    /// <summary>
    /// The GamePlay scene's merge board; the devils on it are Tutorial_Merge_Devil children of
    /// Devil_Set.
    /// </summary>
    public class Merge_Manager : MonoBehaviour
    {
        [SerializeField]
        private RectTransform Devil_Set;

        void Awake()
        {
            if (Devil_Set == null)
            {
                Devil_Set = GameObject.Find("Devil_Set").GetComponent<RectTransform>();
            }
        }

        /// <summary>
        /// Every devil on the board plays its Scare animation, as the battle creature loses a level.
        /// </summary>
        public void Set_Merge_Devils_Scare()
        {
            for (int i = 0; i < Devil_Set.childCount; i++)
            {
                Devil_Set.GetChild(i).GetComponent<Tutorial_Merge_Devil>().Scare_Anim();
            }
        }
    }
}
