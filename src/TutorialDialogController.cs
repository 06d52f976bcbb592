using System;
using UnityEngine;

public class TutorialDialogController : MonoBehaviour
{
    public event Action OnAccept;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void OnOkClick()
    {
        if (OnAccept != null)
        {
            OnAccept();
        }
        Destroy(gameObject);
    }
}
