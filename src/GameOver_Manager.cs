using UnityEngine;

namespace MergeAndRun
{
    /// <summary>
    /// Counts the finished games for the interstitial and shows the game-over panel.
    /// </summary>
    public class GameOver_Manager : MonoBehaviour
    {
        [SerializeField]
        private GameObject gameOver_Panel;

        public void GameOver_Setting()
        {
            GamePlaydatas.Interstitial_Count++;
            gameOver_Panel.SetActive(true);
        }
    }
}
