using System;
using UnityEngine;

namespace Main.Game
{
    public class MultiColumnScrollView : MonoBehaviour
    {
        [SerializeField]
        private SnapScrollRect snapScrollRect;

        [SerializeField]
        private GameObject levelButtonPrefab;

        public LevelSelectButtonController AddElement(int page = 0)
        {
            return Instantiate(levelButtonPrefab).GetComponent<LevelSelectButtonController>();
        }

        public void AddEndElement(int page)
        {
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
        }
    }
}
