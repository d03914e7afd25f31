/*
 * Scrolls three parallax layers leftward, each made of two panels, and wraps each panel back to
 * the right once it passes a left threshold. Init places each pair 800 units apart. Game_Start
 * sets the moving flag and starts one coroutine per panel, and clearing isBGMoving ends every loop
 * at its next check. While the shared game state is PAUSE the panels hold still, but the loops
 * keep running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MergeAndRun
{
    public class BG_Manager : MonoBehaviour
    {
        #region 변수

        [SerializeField]
        private RectTransform BG_1st_1;
        [SerializeField]
        private RectTransform BG_1st_2;
        [SerializeField]
        private RectTransform BG_2nd_1;
        [SerializeField]
        private RectTransform BG_2nd_2;
        [SerializeField]
        private RectTransform BG_3rd_1;
        [SerializeField]
        private RectTransform BG_3rd_2;
        /// <summary>
        /// Read by each coroutine on every pass; false ends all six loops.
        /// </summary>
        [SerializeField]
        private bool isMoving;
        #endregion

        #region 기본 프로퍼티

        public bool isBGMoving { get => isMoving; set => isMoving = value; }

        #endregion

        #region 기본 메서드

        // Start is called before the first frame update
        void Start()
        {

        }
        public void Init()
        {
            // Each pair's second panel starts at x 800, the same x to which a wrapped panel
            // returns; the ground pair sits at y -260.
            BG_1st_1.anchoredPosition = Vector3.zero;
            BG_1st_2.anchoredPosition = new Vector3(800, 0, 0);
            BG_2nd_1.anchoredPosition = Vector3.zero;
            BG_2nd_2.anchoredPosition = new Vector3(800, 0, 0);
            BG_3rd_1.anchoredPosition = new Vector3(0, -260, 0);
            BG_3rd_2.anchoredPosition = new Vector3(800, -260, 0);
        }

        #endregion


        #region 제어 관리

        //해당 배경의 Position 이동을 게이트한다
        public void Game_Start()
        {
            isMoving = true;

            StartCoroutine("BG_Moving", BG_1st_1);
            StartCoroutine("BG_Moving", BG_1st_2);
            StartCoroutine("BG_Moving", BG_2nd_1);
            StartCoroutine("BG_Moving", BG_2nd_2);
            
            StartCoroutine("Ground_Moving", BG_3rd_1);
            StartCoroutine("Ground_Moving", BG_3rd_2);
        }

        //x,y,z 위치 조정을 통해서 
        IEnumerator BG_Moving(RectTransform _BG)
        {
            while (isMoving == true)
            {
                // While paused the loop only waits, leaving the panel where it is.
                if (GamePlay_Manager.GamePlay_State == GAMEPLAY_STATE.PAUSE)
                {
                    yield return new WaitForSeconds(0.01f);
                }
                else
                {
                    // A panel at or beyond x -918 jumps back to 800 instead of moving this pass.
                    // For example, at speed 10 from x 0 it reaches -920 after 92 steps and resets
                    // on the next.
                    if (_BG.anchoredPosition.x <= -918)
                    {
                        // Speed is chosen by the panel's object name: front panels use
                        // BG_MOVE_SPEED_1 and distant ones BG_MOVE_SPEED_2. A panel with any other
                        // name never moves or wraps.
                        switch (_BG.name)
                        {
                            case "Front_view_1":
                            case "Front_view_2":
                                _BG.anchoredPosition = new Vector3(800, 0, 0);
                                break;
                            case "Distant_view_1":
                            case "Distant_view_2":
                                _BG.anchoredPosition = new Vector3(800, 0, 0);
                                break;
                        }

                    }
                    else
                    {
                        switch (_BG.name)
                        {
                            case "Front_view_1":
                            case "Front_view_2":
                                // anchoredPosition is a Vector2, so the z taken from this
                                // manager's local position is dropped on assignment.
                                _BG.anchoredPosition = new Vector3(_BG.anchoredPosition.x - GamePlaydatas.BG_MOVE_SPEED_1, _BG.anchoredPosition.y, transform.localPosition.z);
                                break;
                            case "Distant_view_1":
                            case "Distant_view_2":
                                _BG.anchoredPosition = new Vector3(_BG.anchoredPosition.x - GamePlaydatas.BG_MOVE_SPEED_2, _BG.anchoredPosition.y, transform.localPosition.z);
                                break;
                        }


                    }
                    // WaitForSeconds resumes on a later frame, so in practice each panel steps
                    // about once per frame.
                    yield return new WaitForSeconds(0.01f);
                }

            }



        }

        /// <summary>
        /// Same scheme for the ground pair with BG_MOVE_SPEED_3, wrapping at -760 back to (800,
        /// -260).
        /// </summary>
        IEnumerator Ground_Moving(RectTransform _Ground)
        {
            while (isMoving == true)
            {
                if (GamePlay_Manager.GamePlay_State == GAMEPLAY_STATE.PAUSE)
                {
                    yield return new WaitForSeconds(0.01f);
                }
                else
                {
                    if (_Ground.anchoredPosition.x <= -760)
                    {
                        // This branch does not yield, so after a wrap the loop moves the panel
                        // again within the same frame.
                        _Ground.anchoredPosition = new Vector3(800, -260, 0);

                    }
                    else
                    {
                        _Ground.anchoredPosition = new Vector3(_Ground.anchoredPosition.x - GamePlaydatas.BG_MOVE_SPEED_3, _Ground.anchoredPosition.y, transform.localPosition.z);
                        yield return new WaitForSeconds(0.01f);
                    }
                }
            }
        }
        #endregion

    }
}
