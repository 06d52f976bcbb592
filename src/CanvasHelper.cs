/*
 * Holds the canvas reference size, 1242 by 2208, for layout code.
 */
using UnityEngine;

public static class CanvasHelper
{
    /// <summary>
    /// キャンバスの基準サイズ
    /// </summary>
    public static readonly Vector2 Size = new Vector2(1242, 2208);
}
