/*
 * Exception for template loading failures, with the two message texts that
 * TemplateImages.LoadImages throws.
 */
using System;

namespace Brabedex.Scripts.Video
{
	public class TemplateException : Exception
	{
		public TemplateException(string message) : base(message)
		{
		}

		public static readonly string ForegroundAndBackgroundSizeAreDifferent = "Foreground and background sizes are different.";
		public static readonly string NoBackgroundAndForegroundTexturesInFolder = "No background and foreground textures in folder.";
	}
}
