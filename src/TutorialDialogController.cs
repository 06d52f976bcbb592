using System;
using UnityEngine;

public class TutorialDialogController : MonoBehaviour
{
    public event Action OnAccept;

    public void Show()
    {
    }
}
