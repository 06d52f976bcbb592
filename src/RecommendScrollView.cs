/*
 * Fills a scroll list with recommended-app cells; tapping a cell opens its store link and logs the
 * tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecommendScrollView : MonoBehaviour
{
    [SerializeField]
	private ScrollRect scrollRect;
    [SerializeField]		
    private GameObject recommendCellButtonPrefab;

    [SerializeField]
    private Transform content;

	// Use this for initialization
	void Start () {
		// (0, 1) puts the view at its top-left, so the list starts at the first cell.
		scrollRect.normalizedPosition = new Vector2(0, 1);
	}
	
    public void AddElement(string id, string title, string subTitle, string icon, string url)
    {
		var itemObject = Instantiate(recommendCellButtonPrefab);
		var button = itemObject.GetComponent<RecommendCellButton>();
    	// Passing false keeps the prefab's local layout instead of preserving its world position.
    	itemObject.transform.SetParent(content, false);
        button.TrackindId = id;
        button.SetTitleText(title);
        button.SetSubTitlteText(subTitle);
        button.SetIcon(icon);
        button.StoreUrl = url;
        button.OnClickEvent += OnButtonClickEvent;
    }

    void OnButtonClickEvent(RecommendCellButton button)
    {
        // Cells without a store URL ignore taps and are not logged.
        if (string.IsNullOrEmpty(button.StoreUrl)) return;
        Application.OpenURL(button.StoreUrl);
        GAWrapper.LogRecommendAppButton(button.TrackindId, GAWrapper.RecommendDialogLabel.tap);
    }

    public void Clear()
    {
        content.DestroyChildren();
    }
}
