using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MergeAndRun
{
    /// <summary>
    /// The GamePlay scene's UI: the effect layer and the distance of this run, which grows while the
    /// state is PLAY.
    /// </summary>
    public class GamePlay_UIManager : MonoBehaviour
    {
        [SerializeField]
        private Transform effect_Set;
        [SerializeField]
        private Text distance_Text;
        [SerializeField]
        private float user_Current_Record;

        void Awake()
        {
            if (effect_Set == null)
            {
                effect_Set = GameObject.Find("Effect_Set").transform;
            }

            if (distance_Text == null)
            {
                distance_Text = GameObject.Find("Distance_Text").GetComponent<Text>();
            }
        }

        public void Game_Start()
        {
            User_Current_Record = 0;
            StartCoroutine("Distance_Coroutine");
        }

        /// <summary>
        /// One metre every 0.1 s of PLAY; the count ends with the run.
        /// </summary>
        IEnumerator Distance_Coroutine()
        {
            while (GamePlay_Manager.GamePlay_State != GAMEPLAY_STATE.END)
            {
                distance_Text.text = User_Current_Record + "m";

                yield return new WaitForSeconds(0.1f);

                if (GamePlay_Manager.GamePlay_State == GAMEPLAY_STATE.PLAY)
                {
                    User_Current_Record += 1;
                }
            }
        }

        #region Properties
        public Transform Effect_Set { get => effect_Set; }
        public float User_Current_Record { get => user_Current_Record; set => user_Current_Record = value; }
        #endregion
    }
}
