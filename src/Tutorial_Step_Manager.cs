/*
 * Drives the tutorial's on-screen guidance: step panels, an arrow, finger hints and a dark
 * backdrop. Init hides them all, and they are shown as the shared step counter advances. Hiding
 * steps 1 and 3 advances the counter and hands control to the merge manager, and the drag code
 * advances it on each successful merge or feed. Steps 3 and 6 appear one second after they are
 * requested, and step 7 ends by loading the gameplay or tutorial scene.
 */
using UnityEngine;
using System.Collections;

namespace MergeAndRun
{
    public class Tutorial_Step_Manager : MonoBehaviour
    {
        [SerializeField]
        private GameObject tutorial_Step1;
        [SerializeField]
        private GameObject tutorial_Step3;
        [SerializeField]
        private GameObject tutorial_Step6;
        [SerializeField]
        private GameObject tutorial_Step7;
        [SerializeField]
        private GameObject tutorial_Arrow;
        [SerializeField]
        private GameObject tutorial_Finger2;
        [SerializeField]
        private GameObject tutorial_Finger4;
        [SerializeField]
        private GameObject tutorial_Finger5;
        [SerializeField]
        private GameObject tutorial_BlackBG;

        /// <summary>
        /// The checks elsewhere line up when the counter enters at 0 and rises by one per action.
        /// It reaches 1 after step 1, 2 after the first feed, 3 after step 3, 4 after the merge and
        /// 5 after the second feed.
        /// </summary>
        [SerializeField]
        private int tutorial_step;

        public void Init()
        {
            // The step properties return the same objects as the fields, so every overlay starts
            // hidden.
            Tutorial_Step1.SetActive(false);
            Tutorial_Step3.SetActive(false);
            Tutorial_Step6.SetActive(false);
            Tutorial_Step7.SetActive(false);
            tutorial_Arrow.SetActive(false);
            tutorial_Finger2.SetActive(false);
            tutorial_Finger4.SetActive(false);
            tutorial_Finger5.SetActive(false);
            tutorial_BlackBG.SetActive(false);
        }

        #region tutorial_step1
        public void Show_Tutorial_Step1()
        {
            Tutorial_Step1.SetActive(true);
        }

        public void Hide_Tutorial_Step1()
        {
            // Moves the counter before the gauge starts, so Game_Start sees step 1 and shows
            // finger hint 2.
            tutorial_step++;
            Tutorial_Step1.SetActive(false);
            tutorial_Arrow.SetActive(true);
            Tutorial_Manager.Merge_Manager.Check_Devil_Timer();
        }
        #endregion

        #region tutorial_step3
        public void Show_Tutorial_Step3()
        {
            // The panel appears after a one-second wait, and calling this again starts a second
            // wait.
            StartCoroutine("Delay_Step3_Coroutine");
        }

        IEnumerator Delay_Step3_Coroutine()
        {
            yield return new WaitForSeconds(1f);
            Tutorial_Step3.SetActive(true);
        }

        public void Hide_Tutorial_Step3()
        {
            tutorial_step++;
            Tutorial_Step3.SetActive(false);
            // Spawns the two devils for the merge lesson after the counter has moved to 3.
            Tutorial_Manager.Merge_Manager.Set_Tutorial_Step_4();
        }
        #endregion

        #region tutorial_step6
        public void Show_Tutorial_Step6()
        {
            StartCoroutine("Delay_Step6_Coroutine");
        }

        IEnumerator Delay_Step6_Coroutine()
        {
            yield return new WaitForSeconds(1f);
            Tutorial_Step6.SetActive(true);
        }

        public void Hide_Tutorial_Step6()
        {
            // Unlike steps 1 and 3, closing step 6 leaves the counter unchanged and opens step 7
            // at once.
            Tutorial_Step6.SetActive(false);
            Show_Tutorial_Step7();
        }
        #endregion

        #region tutorial_step7
        public void Show_Tutorial_Step7()
        {
            Tutorial_Step7.SetActive(true);
        }

        public void Tutorial_Step7_OK()
        {
            // Records the tutorial as cleared, while Tutorial_Step7_WatchAgain reloads the
            // tutorial scene without setting the flag.
            MergeAndRun_Manager.Scene_Manager.LoadScene(Scene_Manager.SceneType.GamePlay);
            GamePreference_Manager.SetIsTutorialClear(true);
        }

        public void Tutorial_Step7_WatchAgain()
        {
            MergeAndRun_Manager.Scene_Manager.LoadScene(Scene_Manager.SceneType.Tutorial);
        }
        #endregion

        #region finger
        public void Hide_Arrow()
        {
            tutorial_Arrow.SetActive(false);
        }

        public void Show_Finger2()
        {
            // Hints 2 and 5 also turn the dark backdrop on, while hint 4 leaves it as it is.
            tutorial_BlackBG.SetActive(true);
            tutorial_Finger2.SetActive(true);
        }

        public void Show_Finger4()
        {
            tutorial_Finger4.SetActive(true);
        }

        public void Show_Finger5()
        {
            tutorial_BlackBG.SetActive(true);
            tutorial_Finger5.SetActive(true);
        }

        public void Hide_Finger2()
        {
            tutorial_Finger2.SetActive(false);
        }

        public void Hide_Finger4()
        {
            tutorial_Finger4.SetActive(false);
        }

        public void Hide_Finger5()
        {
            tutorial_Finger5.SetActive(false);
        }
        #endregion

        public GameObject Tutorial_Step1
        {
            get
            {
                return this.tutorial_Step1;
            }
        }

        public GameObject Tutorial_Step3
        {
            get
            {
                return this.tutorial_Step3;
            }
        }

        public GameObject Tutorial_Step6
        {
            get
            {
                return this.tutorial_Step6;
            }
        }

        public GameObject Tutorial_Step7
        {
            get
            {
                return this.tutorial_Step7;
            }
        }

        public int Tutorial_step
        {
            get
            {
                return this.tutorial_step;
            }
            set
            {
                this.tutorial_step = value;
            }
        }
    }
}
