/*
 * Page indicator that lights one of two surfaces for the current page and can punch-scale the lit
 * one.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Pager : MonoBehaviour
{
	[SerializeField]
	private GameObject[] pageSurfaceOn;

    private int pageIndex = 0;

    public int PageIndex
    {
        get { return pageIndex; }
    }

    static readonly Vector3 PunchScale = new Vector3(1.05f, 1.05f);

    void Start()
    {
        SetPage(0);
    }

    /// <summary>
    /// Only 0 and 1 change the surfaces, so pageSurfaceOn needs at least two entries; any other
    /// value just updates PageIndex. The punch grows the surface by 5% for 0.2 s.
    /// </summary>
    public void SetPage(int page, bool withAnimate = false)
    {
        pageIndex = page;
        
        if (page == 0)
        {
            var rect = pageSurfaceOn[0];
            rect.SetActive(true);
            pageSurfaceOn[1].SetActive(false);
            if (withAnimate)
            {
                rect.transform.DOPunchScale(PunchScale, 0.2f, 4, 1.0f);
            }
        }        
        else if (page == 1)
        {
            pageSurfaceOn[0].SetActive(false);
            var rect = pageSurfaceOn[1];
            rect.SetActive(true);
            if (withAnimate)
            {
                rect.transform.DOPunchScale(PunchScale, 0.2f, 4, 1.0f);
            }
        }
    }
}
