/*
 * Describes one line segment by number, type and two end points, with two equality checks.
 * EqualInfo matches the type and the ends in order, while SegmentEqual matches the ends in either
 * direction regardless of type.
 */
using System;
using UnityEngine;
namespace Main.Data
{
	[Serializable]
	public class LineInfo
	{
		[Serializable]
		public enum Type
		{
			Normal,
			Twice,
			OneWay,
			Closed,
		}
		public int no;
		public LineInfo.Type type;
		public Vector2 beginPosition;
		public Vector2 endPosition;
		public LineInfo ()
		{
		}
		public LineInfo ( LineInfo.Type _type , Vector2 _beginPosition , Vector2 _endPosition )
		{
			this.type = _type;
			this.beginPosition = _beginPosition;
			this.endPosition = _endPosition;
		}
		public LineInfo( Vector2 _beginPosition , Vector2 _endPosition )
		{
			this.type = LineInfo.Type.Normal;
			this.beginPosition = _beginPosition;
			this.endPosition = _endPosition;
		}
		public bool EqualInfo ( LineInfo info )
		{
			// Example: Normal (0,0)-(1,0) against Normal (1,0)-(0,0) is false here but true for
			// SegmentEqual. The no field is not compared.
			return this.type ==  info.type && this.beginPosition == info.beginPosition && this.endPosition == info.endPosition;
		}
		public bool SegmentEqual(LineInfo info)
		{
			return ( info.beginPosition == this.beginPosition && info.endPosition == this.endPosition ) || ( info.beginPosition == this.endPosition && info.endPosition == this.beginPosition );
		}
		public override  string ToString()
		{
			return string.Format( "No: {0}, Type: {1}, BeginPosition: {2}, EndPosition: {3}" , no , type , beginPosition , endPosition );
		}
	}
}
