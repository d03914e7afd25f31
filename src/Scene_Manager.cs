using UnityEngine;
using UnityEngine.SceneManagement;

namespace MergeAndRun
{
    /// <summary>
    /// Loads the game's scenes by type; each scene has the type's name.
    /// </summary>
    public class Scene_Manager : MonoBehaviour
    {
        public enum SceneType
        {
            Tutorial,
            GamePlay
        }

        public void LoadScene(SceneType type)
        {
            SceneManager.LoadScene(type.ToString());
        }
    }
}
