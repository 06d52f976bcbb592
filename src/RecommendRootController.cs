/*
 * Downloads a JSON list of recommended apps and shows every entry except this game in a scroll
 * view. The coroutine started by FetchJsonData returns early when offline, waits for the GET, and
 * parses only an error-free 200 response. A successful parse sets the completion flag and passes
 * the result to UpdateScrollView.
 */
using System;
using System.Collections;
using System.Linq;
using Main.Game;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class RecommendRootController : MonoBehaviour
{
    #region member variables
    private static string JsonUrl => Environment.GetEnvironmentVariable("ONELINE_RECOMMEND_URL") ?? "";
    /// <summary>
    /// Entries whose id equals this value are left out of the list.
    /// </summary>
    private static readonly string excludeAppId = "1line";

    private bool isFetchJsonComplete = false;

    [SerializeField]
    private Text titleText = null;
    [SerializeField]
    private RecommendScrollView recommendScrollView = null;
    #endregion


    #region method methods
    private void Awake()
    {}

    private void OnEnable()
    {
        if (!isFetchJsonComplete)
            FetchJsonData();
    }

    public void OnCloseButtnClick()
    {
        SceneData.ChangeGameState(SceneData.GameState.Home);
    }

    public void Show(bool showHide)
    {
        this.gameObject.SetActive(showHide);
    }

    public void UpdateScrollView(RecommendApp.RecommendInfo recommendInfo)
    {
        // Clearing first makes each call replace the list rather than append duplicates.
        recommendScrollView.Clear();

        foreach (var info in recommendInfo.app_info.Where(info => (info.id != excludeAppId)))
            recommendScrollView.AddElement(info.id, info.title, info.sub_title_text, info.icon_url_text, info.store_url_text);
    }

    private void FetchJsonData()
    {
        StartCoroutine(FetchJsonDateLoop());
    }

    private IEnumerator FetchJsonDateLoop()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            yield break;

        using UnityWebRequest request = UnityWebRequest.Get(JsonUrl);
        yield return request.Send();

        // A network error or any status other than 200 ends the coroutine and leaves the panel
        // unchanged.
        if (!request.isError && request.responseCode == 200)
        {       
            string fetchedJson = request.downloadHandler.text;

            System.Exception exception = null;
            RecommendApp.RecommendInfo recommendInfo = null;

            // A parse failure is caught and recorded, so the list stays untouched instead of the
            // coroutine throwing.
            try
            {
                recommendInfo = JsonUtility.FromJson<RecommendApp.RecommendInfo>(fetchedJson);
            }
            catch(System.Exception ex)
            {
                exception = ex;
            }

            if (exception == null)
            {
                isFetchJsonComplete = true;
                UpdateScrollView(recommendInfo);
            }
        }
    }
    #endregion
}
