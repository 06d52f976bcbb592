/*
 * Keeps the newer record of cleared stages and unlocked levels, each keyed by world and level (and
 * stage for clears). It is stored encrypted through PlayerPrefsSerializer under SaveKey. Instance
 * loads it lazily and falls back to an empty object if reading throws or returns null. ClearStage
 * and UnlockLevel add an entry only when no equal one exists, so both lists act as sets, and the
 * queries scan them linearly. Changes stay in memory until Save.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Belravio;
using UnityEngine;

public class StageClearPersistanceInfo
{
    // 「CryptPlayerPrefs」から取得する際のキーです。
    private static readonly string SaveKey = "StageClearPersistanceInfo.Singleton";

    [Serializable]
    public class StageClearInfo
    {
        [SerializeField] private int w;
        [SerializeField] private int l;
        [SerializeField] private int s;

        public StageClearInfo(int world, int level, int stage)
        {
            w = world;
            l = level;
            s = stage;
        }

        public int World
        {
            get { return w; }
        }

        public int Level
        {
            get { return l; }
        }

        public int Stage
        {
            get { return s; }
        }

        public override string ToString()
        {
            return string.Format("World: {0}, Level: {1}, Stage: {2}", World, Level, Stage);
        }

        /// <summary>
        /// Compares by value, since the class itself only has reference equality. The Any checks
        /// below rely on this for deduplication.
        /// </summary>
        public bool EqualInfo(StageClearInfo info)
        {
            return World == info.World && Level == info.Level && Stage == info.Stage;
        }
    }

    [Serializable]
    public class LevelUnlockInfo
    {
        [SerializeField] private int w;
        [SerializeField] private int l;

        public LevelUnlockInfo(int world, int level)
        {
            w = world;
            l = level;
        }

        public int World
        {
            get { return w; }
        }

        public int Level
        {
            get { return l; }
        }

        public override string ToString()
        {
            return string.Format("World: {0}, Level: {1}", World, Level);
        }

        public bool EqualInfo(LevelUnlockInfo info)
        {
            return World == info.World && Level == info.Level;
        }
    }

    [SerializeField] private List<StageClearInfo> stageClearInfoList = new List<StageClearInfo>();
    [SerializeField] private List<LevelUnlockInfo> levelUnlockInfoList = new List<LevelUnlockInfo>();

    private static StageClearPersistanceInfo instance;

    public static StageClearPersistanceInfo Instance
    {
        get
        {
            if (instance != null) return instance;
            try
            {
                // Any exception is swallowed, and the finally block guarantees a non-null
                // instance.
                instance = PlayerPrefsSerializer.GetEncryptData<StageClearPersistanceInfo>(SaveKey);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (instance == null)
                {
                    instance = new StageClearPersistanceInfo();
                }
            }

            return instance;
        }
    }

    private StageClearPersistanceInfo()
    {
    }

    public void ClearStage(int world, int level, int stage)
    {
        var newInfo = new StageClearInfo(world, level, stage);
        // A repeated clear of the same stage adds nothing, so the counts stay distinct.
        var alreadyExist = stageClearInfoList.Any(info => info.EqualInfo(newInfo));
        if (!alreadyExist)
        {
            stageClearInfoList.Add(newInfo);
        }

        // レベルクリアしている場合、次のレベルを開放する
        if (ClearCountOfLevel(world, level) >= 25)
        {
            // Runs on every clear once a level has 25 distinct clears. For example, the 25th clear
            // in level 2 unlocks level 3, and later clears hit the duplicate check in UnlockLevel.
            // No upper level limit is checked.
            UnlockLevel(world, level + 1);
        }
    }

    public bool IsClearStage(int world, int level, int stage)
    {
        var newInfo = new StageClearInfo(world, level, stage);
        return stageClearInfoList.Any(info => info.EqualInfo(newInfo));
    }

    public void UnlockLevel(int world, int level)
    {
        var newInfo = new LevelUnlockInfo(world, level);
        var alreadyExist = levelUnlockInfoList.Any(info => info.EqualInfo(newInfo));
        if (!alreadyExist)
        {
            levelUnlockInfoList.Add(newInfo);
        }
    }

    public bool IsUnlockLevel(int world, int level)
    {
        var newInfo = new LevelUnlockInfo(world, level);
        return levelUnlockInfoList.Any(info => info.EqualInfo(newInfo));
    }

    public int ClearCountOfLevel(int world, int level)
    {
        // Counts distinct cleared stages in one level of one world.
        return stageClearInfoList.Count(info => info.World == world && info.Level == level);
    }

    public int ClearCountOfWorld(int world)
    {
        return stageClearInfoList.Count(info => info.World == world);
    }

    public int ClearCountOfAll()
    {
        // Only worlds 0 and 1 are counted.
        return ClearCountOfWorld(0) + ClearCountOfWorld(1);
    }

    public int MaxClearStageOfLevel(int world, int level)
    {
        // Returns 0 both when nothing is cleared and when stage 0 is the highest clear, so callers
        // cannot tell these apart.
        if (stageClearInfoList.Count == 0) return 0;

        if (stageClearInfoList.Any(info => info.World == world && info.Level == level))
        {
            return stageClearInfoList.Where(info => info.World == world && info.Level == level).Max(info => info.Stage);
        }

        return 0;
    }

    public void Save(bool withApply = false)
    {
        // Always writes the encrypted data. Only withApply also flushes to storage.
        PlayerPrefsSerializer.SetEncryptData(SaveKey, this);
        if (withApply)
        {
            PlayerPrefsSerializer.Save();
        }
    }

    [Conditional("UNITY_EDITOR")]
    public void DeleteSaveData()
    {
        // Editor-only, and it leaves the cached instance in memory.
        CryptPlayerPrefs.DeleteKey(SaveKey);
    }

    [Conditional("UNITY_EDITOR")]
    public void ClearInstance()
    {
        // Editor-only. The next Instance access reloads from storage.
        instance = null;
    }
}
