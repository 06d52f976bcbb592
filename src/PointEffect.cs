using DG.Tweening;
using Main.Game;
using UnityEngine;
using UnityEngine.UI;

public class PointEffect : MonoBehaviour
{
    [SerializeField] private Image image;

    public Color Color { get; set; }

    /// <summary>
    /// 広がって消える
    /// </summary>
    public void Play(float scale, float duration, bool withSound)
    {
        image.color = Color;
        if (withSound)
        {
            SoundManager.Instance.PlaySE(SoundManager.SEType.Hint);
        }
        transform.DOPunchScale(Vector3.one * scale, duration).OnComplete(() => Destroy(gameObject));
    }
}
