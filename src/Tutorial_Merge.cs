/*
 * Drag handling for a tutorial devil, driven by the EventSystem drag callbacks. During a drag the
 * devil follows the pointer but stays inside the merge area's side and bottom edges. The release
 * point decides what happens. A drop inside the merge board merges the devil with an equal-level
 * devil under the pointer. A qualifying drop above the battle area's bottom edge feeds it to the
 * battle manager. Any other drop snaps it back. Success advances the shared step counter and swaps
 * the finger hints.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace MergeAndRun
{
    /// <summary>
    /// Tutorial_Merge_Devil derives from this class, so the handler and the devil it moves are one
    /// component, and Init sets my_Devil to it.
    /// </summary>
    public class Tutorial_Merge : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// A rejected drop returns the devil here. This is the pointer's world position captured at
        /// drag start, not the devil's earlier resting place.
        /// </summary>
        [SerializeField]
        private Vector3 StartPos;

        [SerializeField]
        private Tutorial_Merge_Devil my_Devil;

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Making it the last sibling draws the dragged devil above the others under the same
            // parent.
            transform.SetAsLastSibling();
            transform.position = Tutorial_Manager.GamePlay_Camera.ScreenToWorldPoint(Input.mousePosition);
            StartPos = transform.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // There is no top limit, so the devil can be dragged up into the battle area. When the
            // pointer leaves the allowed range, the devil stays at its last accepted position.
            if (Tutorial_Manager.GamePlay_Camera.ScreenToWorldPoint(Input.mousePosition).x > Tutorial_Manager.Merge_Manager.Area_Left_PosX
                && Tutorial_Manager.GamePlay_Camera.ScreenToWorldPoint(Input.mousePosition).x < Tutorial_Manager.Merge_Manager.Area_Right_PosX
                && Tutorial_Manager.GamePlay_Camera.ScreenToWorldPoint(Input.mousePosition).y > Tutorial_Manager.Merge_Manager.Area_Bottom_PosY)
            {
                transform.position = Tutorial_Manager.GamePlay_Camera.ScreenToWorldPoint(Input.mousePosition);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // True for a drop inside the merge board: the pointer is below the battle area's
            // bottom edge and within the merge area's left, right and bottom edges.
            if (Tutorial_Manager.GamePlay_Camera.ScreenToWorldPoint(Input.mousePosition).y < Tutorial_Manager.Battle_Manager.Area_Bottom_PosY
                && Tutorial_Manager.GamePlay_Camera.ScreenToWorldPoint(Input.mousePosition).x > Tutorial_Manager.Merge_Manager.Area_Left_PosX
                && Tutorial_Manager.GamePlay_Camera.ScreenToWorldPoint(Input.mousePosition).x < Tutorial_Manager.Merge_Manager.Area_Right_PosX
                && Tutorial_Manager.GamePlay_Camera.ScreenToWorldPoint(Input.mousePosition).y > Tutorial_Manager.Merge_Manager.Area_Bottom_PosY)
            {
                List<RaycastResult> results = new List<RaycastResult>();
                // Collects every UI object under the pointer, so the loop can skip the dragged
                // devil itself and reach the one beneath it.
                EventSystem.current.RaycastAll(eventData, results);
                
                for (int i = 0; i < results.Count; i++)
                {
                    if (results[i].gameObject.GetComponent<Tutorial_Merge_Devil>() != null)
                    {
                        Tutorial_Merge_Devil other_Devil = results[i].gameObject.GetComponent<Tutorial_Merge_Devil>();
                        // Needs a different devil of the same level whose next level stays below
                        // MAX_DEVIL_LEVEL; for two level-1 devils that means MAX_DEVIL_LEVEL must
                        // exceed 2. If no hit passes, the dragged devil stays where it was
                        // dropped.
                        if (other_Devil != my_Devil && other_Devil.devilLevel == my_Devil.devilLevel && GamePlaydatas.MAX_DEVIL_LEVEL > other_Devil.devilLevel + 1)
                        {
                            MergeAndRun_Manager.Audio_Manager.Merge_Play();

                            Tutorial_Manager.devil_Merge(other_Devil.GetComponent<RectTransform>(), my_Devil.GetComponent<RectTransform>(), other_Devil.devilLevel, transform.position);
                            Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step++;

                            // The hint swap happens only when this increment lands on 4; any other
                            // value changes just the counter.
                            if (Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step == 4)
                            {
                                Tutorial_Manager.Tutorial_Step_Manager.Hide_Finger4();
                                Tutorial_Manager.Tutorial_Step_Manager.Show_Finger5();
                            }
                            
                            break;
                        }
                    }
                    else
                    {
                        // A hit on a child named Devil_Area counts as its parent devil, which is
                        // checked by the same rules as a direct hit.
                        if (results[i].gameObject.name.Equals("Devil_Area"))
                        {
                            Tutorial_Merge_Devil other_Devil = results[i].gameObject.transform.parent.GetComponent<Tutorial_Merge_Devil>();
                            if (other_Devil != my_Devil && other_Devil.devilLevel == my_Devil.devilLevel && GamePlaydatas.MAX_DEVIL_LEVEL > other_Devil.devilLevel + 1)
                            {
                                MergeAndRun_Manager.Audio_Manager.Merge_Play();

                                Tutorial_Manager.devil_Merge(other_Devil.GetComponent<RectTransform>(), my_Devil.GetComponent<RectTransform>(), other_Devil.devilLevel, transform.position);
                                Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step++;

                                if (Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step == 4)
                                {
                                    Tutorial_Manager.Tutorial_Step_Manager.Hide_Finger4();
                                    Tutorial_Manager.Tutorial_Step_Manager.Show_Finger5();
                                }
                                
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Outside the merge board, a devil can be fed to the battle side only if its level
                // equals the battle manager's Devil_Level and is below MAX_DEVIL_LEVEL.
                if (my_Devil.devilLevel == Tutorial_Manager.Battle_Manager.Devil_Level
                    && GamePlaydatas.MAX_DEVIL_LEVEL > my_Devil.devilLevel)
                {
                    // The drop must also be above the battle area's bottom edge. The fed devil is
                    // despawned and removed from CURRENT_DEVIL_COUNT.
                    if (Tutorial_Manager.GamePlay_Camera.ScreenToWorldPoint(Input.mousePosition).y > Tutorial_Manager.Battle_Manager.Area_Bottom_PosY)
                    {
                        GameUtils.DespawnPrefab(my_Devil.transform);
                        Tutorial_Manager.Battle_Manager.Devil_Merge();
                        GamePlaydatas.CURRENT_DEVIL_COUNT--;

                        Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step++;
                        // Reaching 2 marks the first feed and schedules step 3; reaching 5 marks
                        // the second feed and schedules step 6.
                        if (Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step == 2)
                        {
                            Tutorial_Manager.Tutorial_Step_Manager.Hide_Finger2();
                            Tutorial_Manager.Tutorial_Step_Manager.Show_Tutorial_Step3();
                        }
                        else if (Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step == 5)
                        {
                            Tutorial_Manager.Tutorial_Step_Manager.Hide_Finger5();
                            Tutorial_Manager.Tutorial_Step_Manager.Show_Tutorial_Step6();
                        }
                    }
                    else
                    {
                        // Rejected drops play the fail sound and snap the devil back to StartPos.
                        MergeAndRun_Manager.Audio_Manager.MergeFail_Play();
                        my_Devil.transform.position = StartPos;
                    }
                }
                else
                {
                    MergeAndRun_Manager.Audio_Manager.MergeFail_Play();
                    my_Devil.transform.position = StartPos;
                }
            }
        }

        /// <summary>
        /// merge_devil에서 끝난 후 devil의 transform 받음
        /// assign만 하면 됨. 
        /// 스크립트 따로 만들 필요 없음
        /// </summary>
        public void devil_Transform(Tutorial_Merge_Devil devil)
        {
            // my_Devil must be set before any drag ends, because OnEndDrag reads its level.
            my_Devil = devil;
        }
    }
}
