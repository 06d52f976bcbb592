/*
 * Moves an image left by speed units every frame and jumps it back to +edgeX once it passes
 * -edgeX.
 */
using Main.Game;
using UnityEngine;

namespace Main.Game
{
    /// <summary>
    /// ホーム画面で流れるテキスト画像のコントローラー
    /// </summary>
    public class HomeAnimationImageController : MonoBehaviour
    {
        public float speed;

        private float edgeX;

        private readonly float margin = 100f;

        private void Start()
        {
            // Half the canvas width, plus the image width, plus a 100 margin. For example, a
            // canvas 750 wide and an image 400 wide give 375 + 400 + 100 = 875.
            edgeX = (0.5f * CanvasHelper.Size.x) + ((RectTransform)transform).sizeDelta.x + margin;
        }

        private void Update()
        {

            // 左側まで画像が流れ通過したら右から再出現させる
            if (transform.localPosition.x < -edgeX)
            {
                var position = transform.localPosition;
                position.x = edgeX;
                transform.localPosition = position;
            }

            // Speed is applied per frame, not per second, so the scroll rate follows the frame
            // rate.
            transform.localPosition += Vector3.left * speed;
        }
    }
}
