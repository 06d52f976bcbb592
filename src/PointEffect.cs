using UnityEngine;

public class PointEffect : MonoBehaviour
{
    public Color Color { get; set; }

    public void Play(float scale, float duration, bool withSound)
    {
    }
}
