/*
 * Serializable corner configuration of a template. Each corner is stored as an "x,y" string and
 * the aspect ratio as a string split at 'x'. fsIgnore keeps the Vector2 views out of
 * FullSerializer output. The setters round to whole numbers when writing, and Flip builds a
 * horizontally mirrored copy.
 */
using System;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Brabedex.Common;
using Externals.Brabedex.Common.Scripts;
using FullSerializer;
using UnityEngine;

namespace Brabedex.Scripts.Video
{
	public class TemplateCoords : ITemplateCoords
	{
		public int CornerRadius { get; set; }

		private const char AspectRatioSeparator = 'x';

		[fsIgnore]
		public Vector2 LeftTopVector
		{
			get { return ToVector(LeftTop); }
			set { LeftTop = FromVector(value); }
		}

		[fsIgnore]
		public Vector2 RightTopVector
		{
			get { return ToVector(RightTop); }
			set { RightTop = FromVector(value); }
		}

		[fsIgnore]
		public Vector2 LeftBottomVector
		{
			get { return ToVector(LeftBottom); }
			set { LeftBottom = FromVector(value); }
		}

		[fsIgnore]
		public Vector2 RightBottomVector
		{
			get { return ToVector(RightBottom); }
			set { RightBottom = FromVector(value); }
		}

		[fsIgnore]
		public Vector2 AspectRatioVector
		{
			get { return ToVector(AspectRatio, AspectRatioSeparator); }
		}

		public string LeftTop;
		public string RightTop;
		public string LeftBottom;
		public string RightBottom;

		public string AspectRatio;

		private string FromVector(Vector2 value)
		{
			// Rounds each axis and casts it to int, so (10.6, 3.2) becomes "11,3".
			return $"{(int) value.x.Round()},{(int) value.y.Round()}";
		}

		private static Vector2 ToVector(string value, char separator = ',')
		{
			// Splits at the first separator only; "16x9" with 'x' gives (16, 9). Without the
			// separator, IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
			var split = value.IndexOf(separator);
			var x = value.Substring(0, split).ToFloatInvariant();
			var y = value.Substring(split + 1, value.Length - split - 1).ToFloatInvariant();

			return new Vector2(x, y);
		}

		public static ITemplateCoords Flip(ITemplateCoords coords, Vector2 size)
		{
			// Left and right swap, x becomes size.x - x and y is unchanged; with width 100,
			// RightTop (90,10) becomes LeftTop (10,10).
			return new TemplateCoordsData
			{
				LeftTopVector = coords.RightTopVector.Set(x: size.x - coords.RightTopVector.x),
				LeftBottomVector = coords.RightBottomVector.Set(x: size.x - coords.RightBottomVector.x),
				RightTopVector = coords.LeftTopVector.Set(x: size.x - coords.LeftTopVector.x),
				RightBottomVector = coords.LeftBottomVector.Set(x: size.x - coords.LeftBottomVector.x),
				CornerRadius = coords.CornerRadius
			};
		}

		public string DefaultColor = string.Empty;
	}
}
