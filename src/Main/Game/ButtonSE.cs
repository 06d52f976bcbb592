/*
 * Plays the Select sound effect through the SoundManager singleton on each pointer click on the
 * object it is attached to.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Main.Game
{
    /// <summary>
    /// ボタンにアタッチすると押した時にSEが鳴ります
    /// </summary>
    public class ButtonSE : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData pointerEventData)
        {
            SoundManager.Instance.PlaySE(SoundManager.SEType.Select);
        }
    }
}
