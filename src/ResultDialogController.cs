using UnityEngine;

public class ResultDialogController : MonoBehaviour
{
    public enum Type
    {
        NoAd,
        Ad,
    }
}
