/*
 * Multiplies the object's local scale by a serialized factor once, at Start. A factor of 1 leaves
 * it unchanged.
 */
using UnityEngine;

namespace Main.Game
{
    /// <summary>
    /// アスペクト比ごとにゲーム画面の領域を調整するクラス
    /// </summary>
    public class GameAreaAdjustController : MonoBehaviour
    {
        /// <summary>
        /// アタッチするとStart時に画面サイズが拡大されます
        /// </summary>
        public float scale;

        void Start ()
        {
            transform.localScale *= scale;
        }
    }
}
