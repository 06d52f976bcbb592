using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class RecommendCellButton : MonoBehaviour
{
    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text subTitleText;

    [SerializeField]
    private RawImage icon;

    public string TrackindId { get; set; }

    public string StoreUrl { get; set; }

    public event Action<RecommendCellButton> OnClickEvent;

    public void SetTitleText(string title)
    {
        titleText.text = title;
    }

    public void SetSubTitlteText(string subTitle)
    {
        subTitleText.text = subTitle;
    }

    public void SetIcon(string iconUrl)
    {
        StartCoroutine(LoadIcon(iconUrl));
    }

    IEnumerator LoadIcon(string iconUrl)
    {
        var request = UnityWebRequest.Get(iconUrl);
        yield return request.Send();
        if (request.isError || request.responseCode != 200) yield break;

        var texture = new Texture2D(2, 2);
        texture.LoadImage(request.downloadHandler.data);
        icon.texture = texture;
    }

    public void OnClick()
    {
        if (OnClickEvent != null)
        {
            OnClickEvent(this);
        }
    }
}
