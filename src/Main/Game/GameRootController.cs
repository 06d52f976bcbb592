using UnityEngine;

namespace Main.Game
{
    /// <summary>
    /// ゲーム画面のコントローラー
    /// </summary>
    public class GameRootController : MonoBehaviour
    {
        public bool ClearFlag { get; private set; }

        public int UseHintCount { get; private set; }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void NextGame()
        {
        }

        public void ShowHint()
        {
        }

        public void PointEffect(Transform parent)
        {
        }
    }
}
