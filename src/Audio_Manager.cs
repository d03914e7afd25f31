/*
 * Keeps two AudioSources: bgm_Source plays bgm_Clip in a loop, and sfx_Source plays each effect
 * clip with PlayOneShot, so effects can overlap one another without cutting off the music. The
 * sources and clips are serialized fields, filled by the scene or set by reflection on the host
 * side.
 */
using UnityEngine;

namespace MergeAndRun
{
    /// <summary>
    /// Plays the music on a looping source and every effect sound as a one-shot.
    /// </summary>
    public class Audio_Manager : MonoBehaviour
    {
        [SerializeField]
        private AudioSource bgm_Source;
        [SerializeField]
        private AudioSource sfx_Source;

        [SerializeField]
        private AudioClip bgm_Clip;
        [SerializeField]
        private AudioClip levelUp_Clip;
        [SerializeField]
        private AudioClip levelDown_Clip;
        [SerializeField]
        private AudioClip collision_Clip;
        [SerializeField]
        private AudioClip angelDie_Clip;
        [SerializeField]
        private AudioClip merge_Clip;
        [SerializeField]
        private AudioClip mergeFail_Clip;

        /// <summary>
        /// The spawn sound of each devil level, at level - 1.
        /// </summary>
        [SerializeField]
        private AudioClip[] devil_Spawn_Clip;

        public void BGM_Play()
        {
            // The clip is assigned before Play, so calling BGM_Play again starts bgm_Clip over
            // from its beginning.
            bgm_Source.clip = bgm_Clip;
            bgm_Source.loop = true;
            bgm_Source.Play();
        }

        public void LevelUp_Play() { sfx_Source.PlayOneShot(levelUp_Clip); }
        public void LevelDown_Play() { sfx_Source.PlayOneShot(levelDown_Clip); }
        public void Collision_Play() { sfx_Source.PlayOneShot(collision_Clip); }
        public void AngelDie_Play() { sfx_Source.PlayOneShot(angelDie_Clip); }
        public void Merge_Play() { sfx_Source.PlayOneShot(merge_Clip); }
        public void MergeFail_Play() { sfx_Source.PlayOneShot(mergeFail_Clip); }

        public void Devil_Spawn_Level_Check(int level)
        {
            // level is 1-based: level 3 plays devil_Spawn_Clip[2]; level 0, or a level above the
            // array's length (5 clips as the host sets it), throws IndexOutOfRangeException.
            sfx_Source.PlayOneShot(devil_Spawn_Clip[level - 1]);
        }
    }
}
