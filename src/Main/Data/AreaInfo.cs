/*
 * A serializable list of one level's stages, created empty so it is never null after construction.
 */
using System;
using System.Collections.Generic;

namespace Main.Data
{
    /// <summary>
    /// エリア（レベル）1個分のステージ情報
    /// </summary>
    [Serializable]
    public class AreaInfo
    {
        public List<StageInfo> stages = new List<StageInfo>();
    }
}
