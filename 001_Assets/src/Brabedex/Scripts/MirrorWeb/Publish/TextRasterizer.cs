/*
 * Renders every visible text item of the workspace's symbols and root to PNG files in one folder,
 * named by item id, and reports progress through ProgressEvent. RasterizeTexts walks the symbols
 * first and then the root. RasterizeSymbolTexts walks each tree and awaits a shared time limit
 * after every item. RasterizeText renders, encodes and writes one file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools.UnityExtensions;
using Externals.Telriren.UnityUtils.Threading;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Brabedex.Scripts.MirrorWeb.Publish
{
	public class TextRasterizer
	{
		const float Scale = 1f;
		/// <summary>
		/// 1/40 s, which is 25 ms.
		/// </summary>
		static readonly TimeSpan MaxFrameTime = TimeSpan.FromSeconds(1f/40);
		readonly Workspace _workspace;

		public TextRasterizer(Workspace workspace)
		{
			_workspace = workspace;
		}

		public async Task RasterizeTexts(string folder)
		{
			float symbolsProcessed = 0;
			// One limit object serves the whole run, so its budget spans symbol boundaries.
			var timeLimit = new NextFrameTimeLimit(MaxFrameTime);
			foreach (var symbol in _workspace.Symbols.Symbols)
			{
				await RasterizeSymbolTexts(symbol.GetSymbol(), folder, timeLimit);
				// The +1 keeps the last share for the root. With 3 symbols the events are 0.25,
				// 0.5 and 0.75, then 1 after the root.
				ProgressEvent.Dispatch(++symbolsProcessed / (_workspace.Symbols.Symbols.Count + 1));
			}

			await RasterizeSymbolTexts(_workspace.Root, folder, timeLimit);
			ProgressEvent.Dispatch(1);
		}

		public event Action<float> ProgressEvent;

		async Task RasterizeSymbolTexts(Symbol symbol, string folder, NextFrameTimeLimit timeLimit)
		{
			// Hidden items are skipped entirely. The limit is checked after every visited item,
			// text or not.
			foreach (var child in symbol.Root.EnumerateNotHidden())
			{
				if (child.ItemType == ItemType.Text)
				{
					RasterizeText((TextItem) child, folder);
				}
				await timeLimit.CheckTimeLimit();
			}
		}

		private void RasterizeText(TextItem child, string folder)
		{
			// Items under one unit wide or high truncate to 0 and are skipped; a width of 0.6 is
			// one example.
			if ((int) child.Width == 0 || (int) child.Height == 0)
			{
				return;
			}

			var tex = _workspace.RootLayer.ItemsRenderer.RenderText(child, TextRasterizer.Scale);
			var b = tex.EncodeToPNG();
			// The texture is destroyed right after encoding, so only the byte array is kept.
			UnityEngine.Object.Destroy(tex);

			// ChangeExtension replaces anything after the id's last dot. Files from all symbols
			// share this folder, so the ids alone decide the names.
			File.WriteAllBytes(Path.Combine(folder, Path.ChangeExtension(child.Id, ".png")), b);
		}
	}
}
