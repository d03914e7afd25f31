using System.Collections;
using UnityEngine;

namespace MergeAndRun
{
    /// <summary>
    /// The tutorial's battle side: the creature that the tutorial devils are fed to. Its first
    /// creature and level come from the scene.
    /// </summary>
    public class Tutorial_Battle_Manager : MonoBehaviour
    {
        [SerializeField]
        private RectTransform devil_Pos;
        [SerializeField]
        private RectTransform Area_Bottom;
        [SerializeField]
        private RectTransform Main_Devil;
        [SerializeField]
        private int devil_Level;

        void Awake()
        {
            if (devil_Pos == null)
            {
                devil_Pos = GameObject.Find("Devil_Position").GetComponent<RectTransform>();
            }

            if (Area_Bottom == null)
            {
                Area_Bottom = GameObject.Find("Battle_Area_Bottom").GetComponent<RectTransform>();
            }
        }

        /// <summary>
        /// Levels the creature up as Battle_Manager.Devil_Merge does: the next level's creature
        /// replaces the current one, with its level text and the level-up effect.
        /// </summary>
        public void Devil_Merge()
        {
            MergeAndRun_Manager.Audio_Manager.LevelUp_Play();
            GameUtils.DespawnPrefab(Main_Devil);

            Devil_Level += 1;

            MergeAndRun_Manager.Audio_Manager.Devil_Spawn_Level_Check(Devil_Level);

            Main_Devil = GameUtils.SpawnPrefab("Battle_Devil_lv" + Devil_Level, devil_Pos, devil_Pos.position, Vector3.one).GetComponent<RectTransform>();

            Battle_Devil devil = Main_Devil.GetComponent<Battle_Devil>();
            devil.Init();
            devil.Devil_Level_Text.text = Devil_Level.ToString();

            StartCoroutine("Merge_Effect", Main_Devil.position);
        }

        IEnumerator Merge_Effect(Vector3 _pos)
        {
            Transform _eff = GameUtils.SpawnPrefab("levelup", Tutorial_Manager.Effect_Set, new Vector3(_pos.x, _pos.y + 50, _pos.z), Vector3.one);
            yield return new WaitForSeconds(1f);
            GameUtils.DespawnPrefab(_eff);
        }

        #region Properties
        public float Area_Bottom_PosY { get => Area_Bottom.position.y; }
        public int Devil_Level { get => devil_Level; set => devil_Level = value; }
        #endregion
    }
}
