/*
 * Supplies colors for areas and for the points and lines drawn during a game. Reset picks one of
 * ten palette rows at random, and the point, drawing-line and finished-line getters then read
 * their colors from that row. GetAreaColor does not use the row; it chooses a color per call from
 * the world and area number.
 */
using System;
using UnityEngine;

namespace Main.Data
{
	[Serializable]
	public class ColorData
	{
		private int gameColorNumber;
		private static readonly Color LuminousColor = new Color32( 175, 123, 224, 255 );
		/// <summary>
		/// Indexed by areaNumber in GetAreaColor, so valid indices are 0 to 9.
		/// </summary>
		private Color[] areaColors = new Color[]{
			new Color(0.15f , 0.69f, 0.33f, 1f ),
			new Color(0.15f , 0.68f, 0.69f, 1f ),
			new Color(0.15f , 0.44f, 0.69f, 1f ),
			new Color(0.54f, 0.15f , 0.69f, 1f ),
			new Color(0.69f, 0.15f , 0.35f, 1f ),
			new Color(0.69f, 0.29f , 0.15f, 1f ),
			new Color(0.69f, 0.63f , 0.15f, 1f ),
			new Color(0.15f , 0.21f, 0.69f, 1f ),
			new Color(0.53f, 0.73f , 0.15f, 1f ),
			new Color(0.15f , 0.15f, 0.15f, 1f ),
		};
		/// <summary>
		/// Ten rows of three columns. Column 0 feeds GetPointColor, column 1 feeds GetDrawLineColor
		/// and column 2 feeds GetLineColor. The last row reuses LuminousColor.
		/// </summary>
		private Color[,] gameColors = new Color[,]{
			// タップした際の点の色 // 引いている線 // 引き終わった線
			{ new Color(  0.15f, 0.69f, 0.33f, 1f ), new Color(0.46f, 0.89f, 0.61f, 1 ), new Color( 0.03f , 0.42f, 0.16f, 1 ) }, // 緑
			{ new Color(  0.15f, 0.68f, 0.69f, 1f ), new Color(0.23f, 0.88f, 0.89f, 1 ), new Color( 0.03f , 0.47f, 0.47f, 1 ) }, // 水色
			{ new Color(  0.15f, 0.44f, 0.69f, 1f ), new Color(0.36f, 0.66f, 0.92f, 1 ), new Color( 0.05f , 0.28f, 0.48f, 1 ) }, // 青
			{ new Color(  0.54f, 0.15f, 0.69f, 1f ), new Color(0.75f, 0.28f, 0.92f, 1 ), new Color( 0.34f , 0.04f, 0.45f, 1 ) }, // 紫
			{ new Color(  0.69f, 0.15f, 0.35f, 1f ), new Color(0.89f, 0.29f, 0.52f, 1 ), new Color( 0.47f , 0.05f, 0.21f, 1 ) }, // ピンク
			{ new Color(  0.69f, 0.29f, 0.15f, 1f ), new Color(0.89f, 0.38f, 0.20f, 1 ), new Color( 0.49f , 0.15f, 0.03f, 1 ) }, // 橙
			{ new Color(  0.69f, 0.63f, 0.15f, 1f ), new Color(0.93f, 0.86f, 0.29f, 1 ), new Color( 0.46f , 0.42f, 0.05f, 1 ) }, // 黄
			{ new Color(  0.15f, 0.21f, 0.69f, 1f ), new Color(0.30f, 0.38f, 0.96f, 1 ), new Color( 0.02f , 0.06f, 0.39f, 1 ) }, // 群青
			{ new Color(  0.53f, 0.73f, 0.15f, 1f ), new Color(0.73f, 0.93f, 0.33f, 1 ), new Color( 0.33f , 0.46f, 0.05f, 1 ) }, // 黄緑
			{ LuminousColor, new Color32(224, 123, 220, 255 ), new Color32(129,77,178,255) }
		};
		public ColorData ()
		{
		}
		public void Reset ()
		{
			// Random.Range with int arguments excludes the upper bound, so the row is 0 to 9,
			// matching the ten rows. Before the first Reset the row is 0.
			this.gameColorNumber = UnityEngine.Random.Range ( 0, 10 );
		}
		public Color GetAreaColor( int world,int areaNumber )
		{
			// World 1 ignores areaNumber and always returns LuminousColor.
			if ( world == 1 )
			{
				return ColorData.LuminousColor;
			}
			return this.areaColors[areaNumber];
		}
		public Color GetPointColor()
		{
			return this.gameColors[  this.gameColorNumber , 0 ];
		}
		public Color GetDrawLineColor()
		{
			return this.gameColors[ this.gameColorNumber , 1 ];
		}
		public Color GetLineColor()
		{
			return this.gameColors[this.gameColorNumber,2];
		}
	}
}
