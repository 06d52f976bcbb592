/*
 * Keeps the player's progress and settings in one lazily loaded shared object: cleared stage
 * numbers per area, area unlock flags, hint and ad-removal items, viewed version notes, and sound,
 * review and tutorial flags. Instance loads it once from DataSerializer under SaveKeySaveData and
 * falls back to fresh defaults when loading fails or returns null. Mutators change the in-memory
 * object and raise change events for listeners; only some of them call Save, which writes the
 * shared object back. Area indexes run from 0 to 9, and clear data is kept as a list of stage
 * numbers per area.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Main.Data;
using Main.Game;
using UnityEngine;

namespace Main.Data
{
    [Serializable]
    public class SaveData
    {
        /// <summary>
        /// Number of hints granted by AddPenaltyBonus and by AddUpdateBonus respectively.
        /// </summary>
        private static readonly int HintCountOfPenaly = 15;
        private static readonly int HintCountOfUpdate = 5;

        public static readonly string SaveKeySaveData = "1line.saveData";

        [Serializable]
        public class ClearInfo
        {
            public List<int> stageClearInfo = new List<int>();
        }

        /// <summary>
        /// Holds one ClearInfo per area, indexed by area number; each keeps cleared stage numbers
        /// without duplicates when they are added through AddClearInfo.
        /// </summary>
        public List<ClearInfo> clearInfo = new List<ClearInfo>();
        public bool[] areaUnlockInfo = new bool[10];

        private static SaveData instance;

        /// <summary>
        /// ヒントアイテムの数
        /// </summary>
        private int hintItemCount;

        /// <summary>
        /// The event's backing delegate is excluded from serialization, so subscribers are not
        /// written with the save; the bool is true on a gain and false on a consumption.
        /// </summary>
        [field: NonSerialized]
        public event Action<bool> OnHintItemCountChange;
        public int HintItemCount => hintItemCount;

        public bool HasHintItem => HintItemCount > 0;

        /// <summary>
        /// 広告非表示のアイテムを持っているか
        /// </summary>
        private bool hasRemoveAdsItem;

        [field: NonSerialized]
        public event Action OnRemoveAdsItemChange;
        public bool HasRemoveAdsItem => hasRemoveAdsItem;

        [field: NonSerialized]
        public event Action OnAreaUnlockInfoChange;

        /// <summary>
        /// Marked NonSerialized, so this count is not written with the save.
        /// </summary>
        [NonSerialized]
        private int nextClickCount;

        public int NextClickCount
        {
            get { return nextClickCount; }
            set { nextClickCount = value; }
        }


        /// <summary>
        /// バージョンアップ情報を確認した場合にセットする
        /// </summary>
        private List<string> updatInfoHistory;

        /// <summary>
        /// Created on first access when null, so callers always get a list.
        /// </summary>
        public List<string> UpdatInfoHistory =>
            updatInfoHistory ?? (updatInfoHistory = new List<string>());

        /// <summary>
        /// 使用したヒントの数
        /// </summary>
        public int useHintCount;

        /// <summary>
        /// BGMなどがONかOFFか
        /// </summary>
        public bool soundOnFlag;


        public bool reviewFlag;

        public int ClearScreenImpressionCount;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private SaveData()
        {
            // クリア情報の初期化
            clearInfo = new List<ClearInfo>();
            // Creates ten areas, matching the ten unlock flags.
            for (int i = 0; i < 10; i++)
                clearInfo.Add(new ClearInfo());
            hintItemCount = Constants.DefaultHintItemCount;
            useHintCount = 0;
            soundOnFlag = true;
            reviewFlag = false;
            // 最初のエリアはロック解除
            areaUnlockInfo[0] = true;
        }

        public static SaveData Instance
        {
            get
            {
                if (instance == null)
                {
                    try
                    {
                        // Any exception from loading is swallowed here; the finally block then
                        // supplies defaults.
                        instance = DataSerializer.GetData<SaveData>(SaveKeySaveData, instance);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        //例外がでてもSaveDataが初期化されない場合は強制的に初期化
                        if (instance == null)
                            instance = new SaveData();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// チュートリアルを完了するとtrueになる
        /// </summary>
        /// <value><c>true</c> if this instance is tutorial normal finished; otherwise, <c>false</c>.</value>
        public bool IsTutorialNormalFinished { get; set; }

        /// <summary>
        /// マルチルート最初のチュートリアルが完了したらtrue
        /// </summary>
        /// <value><c>true</c> if this instance is tutorial multi line finished; otherwise, <c>false</c>.</value>
        public bool IsTutorialMultiLineFinished { get; set; }

        /// <summary>
        /// ワンウェイ最初のチュートリアルが完了したらtrue
        /// </summary>
        /// <value><c>true</c> if this instance is tutorial one way finished; otherwise, <c>false</c>.</value>
        public bool IsTutorialOneWayFinished { get; set; }

        /// <summary>
        /// Calls to this method are compiled away outside the Unity editor; clearing the cached
        /// instance makes the next Instance access load from storage again.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public static void Dispose()
        {
            instance = null;
        }

        /// <summary>
        /// Saveする
        /// </summary>
        public void Save()
        {
            try
            {
                // Writes the shared instance rather than this object; exceptions from serializing
                // are logged with their stack trace, not rethrown.
                DataSerializer.SetData(SaveKeySaveData, instance, true);
            }
            catch (Exception e)
            {
                GAWrapper.LogException("SaveData: " + e.StackTrace);
            }
        }

        public void AddHintItem(int count, bool withApply = true)
        {
            hintItemCount += count;
            // The count is clamped at 999: holding 995 and adding 15 leaves 999.
            if (hintItemCount > 999)
            {
                hintItemCount = 999;
            }

            // Saving happens before the event fires, so listeners see a count that is already
            // persisted.
            if (withApply)
            {
                Save();
            }

            OnHintItemCountChange?.Invoke(true);
        }

        public void ConsumeHintItem()
        {
            // Callers should check HasHintItem first; this method does not call Save.
            if (hintItemCount == 0)
            {
                throw new InvalidOperationException("hintアイテムは所持していません");
            }

            hintItemCount--;
            OnHintItemCountChange?.Invoke(false);
        }

        public void AddRemoveAdsItem()
        {
            // Does not save; the flag is persisted only by a later Save.
            hasRemoveAdsItem = true;
            OnRemoveAdsItemChange?.Invoke();
        }


        /// <summary>
        /// エリアとステージ番号をインデックスとしてクリア情報を見る
        /// </summary>
        /// <param name="areaNumber">Area number.</param>
        /// <param name="stageNumber">Stage number.</param>
        public bool IsStageClear(int areaNumber, int stageNumber)
        {
            return clearInfo[areaNumber].stageClearInfo.Contains(stageNumber);
        }

        /// <summary>
        /// エリア開放アイテムを使用した場合はこちらを呼ぶ
        /// </summary>
        /// <param name="areaNumber">Area number.</param>
        public void UnlockAreaByItem(int areaNumber)
        {
            // Unlike UnlockArea, this has no range check and fires the change event; an index
            // outside 0 to 9 throws.
            areaUnlockInfo[areaNumber] = true;
            OnAreaUnlockInfoChange?.Invoke();
        }

        /// <summary>
        /// 条件が満たされた場合はこちら
        /// </summary>
        /// <param name="areaNumber">Area number.</param>
        public void UnlockArea(int areaNumber)
        {
            // Indexes above 9 are ignored; no event is raised and nothing is saved.
            if (9 < areaNumber) return;
            areaUnlockInfo[areaNumber] = true;
        }

        /// <summary>
        /// エリアが開放されているかどうかの確認
        /// </summary>
        /// <param name="areaNumber">Area number.</param>
        public bool IsAreaUnlock(int areaNumber)
        {
            if (9 < areaNumber) return false;
            return areaUnlockInfo[areaNumber];
        }

        /// <summary>
        /// クリア情報を追加
        /// </summary>
        /// <param name="areaNumber">Area number.</param>
        /// <param name="stageNumber">Stage number.</param>
        public void AddClearInfo(int areaNumber, int stageNumber)
        {
            // Keeps each stage number at most once, so GetClearCount counts distinct stages; does
            // not save.
            if (!clearInfo[areaNumber].stageClearInfo.Contains(stageNumber))
            {
                clearInfo[areaNumber].stageClearInfo.Add(stageNumber);
            }
        }

        /// <summary>
        ///  クリア済みのエリア内のステージ数を返す
        /// </summary>
        /// <returns>The clear count.</returns>
        /// <param name="areaNumber">Area number.</param>
        public int GetClearCount(int areaNumber)
        {
            return clearInfo[areaNumber].stageClearInfo.Count;
        }

        /// <summary>
        ///  クリア済みステージ数
        /// </summary>
        public int GetClearCount()
        {
            return clearInfo.Sum(level => level.stageClearInfo.Count);
        }

        /// <summary>
        /// 指定したエリアのクリア済みの最大ステージ番号を取得する
        /// </summary>
        /// <returns>The max clear stage number.</returns>
        /// <param name="areaNumber">Area number.</param>
        public int GetMaxClearStageNumber(int areaNumber)
        {
            // Returns -1 when the area has no cleared stage; otherwise it returns the largest
            // stored number, so {0, 3, 1} gives 3.
            int maxStageNumber = -1;
            foreach (int stageNum in clearInfo[areaNumber].stageClearInfo)
            {
                if (maxStageNumber < stageNum)
                {
                    maxStageNumber = stageNum;
                }
            }

            return maxStageNumber;
        }

        /// <summary>
        /// 指定エリアがプレイ可能かどうかを判定
        /// </summary>
        /// <param name="areaNumber">Area number.</param>
        public bool CanPlay(int areaNumber)
        {
            // Same check as IsAreaUnlock: only the unlock flag decides.
            if (9 < areaNumber) return false;
            return areaUnlockInfo[areaNumber];
        }

        /// <summary>
        /// 現在のバージョンのバージョンアップ情報を確認済みかどうか
        /// </summary>
        public bool HasUpdateHistory()
        {
            // Compares against the running app's bundle version, so notes viewed for an older
            // version do not count.
            return UpdatInfoHistory.Contains(OneLine.Version.BundleVersion);
        }

        /// <summary>
        /// バージョンアップ情報を確認した場合にセットする
        /// </summary>
        public void AddUpdateHitory()
        {
            // Adds the version without a duplicate check and saves immediately.
            UpdatInfoHistory.Add(OneLine.Version.BundleVersion);
            Save();
        }

        /// <summary>
        /// Editor-only overload that records any given version string; calls to it are removed from
        /// non-editor builds.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public void AddUpdateHitory(string version)
        {
            UpdatInfoHistory.Add(version);
            Save();
        }

        // ペナルティボーナス数のヒント追加
        public void AddPenaltyBonus()
        {
            AddHintItem(HintCountOfPenaly);
        }

        // アップデートボーナス数のヒント追加
        public void AddUpdateBonus()
        {
            AddHintItem(HintCountOfUpdate);
        }

        /// <summary>
        /// クリア済みステージが無い場合はtrue
        /// </summary>
        public bool IsAsNewVersion()
        {
            // True when no area has any recorded clear, counted across all areas.
            return GetClearCount() == 0;
        }
    }
}
