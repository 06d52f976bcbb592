using System;
using UnityEngine;

public class LockedDialogController : MonoBehaviour
{
    public bool IsIOSLevel2 { get; private set; }

    public event Action OnReviewButtonClickEvent;

    public void Show(int worldNumber, int areaNumber, IAPItemMaster.ItemElement itemElement)
    {
    }
}
