/*
 * A shop button that holds an item and emits it on each click.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public interface IShopButton
{
    IAPItemMaster.ItemElement Item { get; set; }

    IObservable<IAPItemMaster.ItemElement> OnClickAsObservable();
}
