using System;
using UnityEngine;

public class RecommendCellButton : MonoBehaviour
{
    public string TrackindId { get; set; }

    public string StoreUrl { get; set; }

    public event Action<RecommendCellButton> OnClickEvent;

    public void SetTitleText(string title)
    {
    }

    public void SetSubTitlteText(string subTitle)
    {
    }

    public void SetIcon(string iconUrl)
    {
    }
}
