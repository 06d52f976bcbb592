using System;
using System.Collections.Generic;
using UnityEngine;

namespace Main.Game
{
    /// <summary>
    /// ページ（ワールド）ごとに1列のレベルボタンを並べるスクロールビュー
    /// </summary>
    public class MultiColumnScrollView : MonoBehaviour
    {
        [SerializeField]
        private SnapScrollRect snapScrollRect;

        // ページごとの列（NestedScrollRectのコンテンツ）
        [SerializeField]
        private RectTransform[] columns;

        [SerializeField]
        private GameObject levelButtonPrefab;

        [SerializeField]
        private GameObject endElementPrefab;

        private readonly List<LevelSelectButtonController> buttons = new List<LevelSelectButtonController>();

        public LevelSelectButtonController AddElement(int page = 0)
        {
            var button = Instantiate(levelButtonPrefab, columns[page], false).GetComponent<LevelSelectButtonController>();
            buttons.Add(button);
            return button;
        }

        public void AddEndElement(int page)
        {
            Instantiate(endElementPrefab, columns[page], false);
        }

        public void SetPage(int page)
        {
            snapScrollRect.SetPage(page);
        }

        public int GetPage()
        {
            return snapScrollRect.CurrentPageIndex;
        }

        public IObservable<int> OnPageIndexChangeObservable()
        {
            return snapScrollRect.OnPageIndexChangeObservable();
        }

        public void UpdateButtons()
        {
            buttons.ForEach(button => button.UpdateButton());
        }
    }
}
