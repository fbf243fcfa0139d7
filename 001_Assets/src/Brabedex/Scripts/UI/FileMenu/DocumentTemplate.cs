/*
 * A fixed list of artboard size presets, built once in the static constructor. The list keeps
 * display order, and null entries mark the separators between device groups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brabedex.Scripts.UI.FileMenu
{
	public class DocumentTemplate
	{
		/// <summary>
		/// Code that walks this list must skip the null entries, which are separators.
		/// </summary>
		public static readonly List<DocumentTemplate> Templates = new List<DocumentTemplate>();

		static DocumentTemplate()
		{
			Add("iPhone SE", 320, 568);
			Add("iPhone", 375, 667);
			Add("iPhone Plus", 414, 736);
			Add("iPhone X", 375, 812);
			Add("iPhone XS Max", 414, 896);
			Add("Google Pixel", 1080, 1920);
			Add("Google Pixel XL", 1440, 2880);

			AddSeparator();

			Add("iPad", 768, 1024);
			Add("iPad Album", 1024, 768);
			Add("iPad Pro", 1024, 1366);
			Add("iPad Pro Album", 1366, 1024);

			AddSeparator();

			Add("Desktop & Web", 1366, 768);
			Add("TV", 1920, 1080);

			AddSeparator();

			Add("Dribble", 400, 300);
			Add("Dribble @2x", 800, 600);
		}


		private static void AddSeparator()
		{
			// A null in place of a template marks a separator.
			Templates.Add(null);
		}

		private static void Add(string name, int width, int height)
		{
			Templates.Add(new DocumentTemplate(new Vector2(width, height), name));
		}

		public DocumentTemplate(Vector2 dimensions, string name)
		{
			Dimensions = dimensions;
			Name = name;
		}

		public readonly Vector2 Dimensions;
		public readonly String Name;

		/// <summary>
		/// Example: "Desktop &amp; Web" with 1366 by 768 gives "Desktop &amp; Web (1366x768)".
		/// </summary>
		public string Label => $"{Name} ({Dimensions.x}x{Dimensions.y})";

	}
}
