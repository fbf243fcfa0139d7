/*
 * Holds a shared list of item property names to ignore; it contains only
 * StyleableItem.MaskVisible.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public class ItemConstants
    {
        #region 物件 - 忽略的屬性名稱

        public static readonly List<string> IgnoredProperties = new string[]
        {
            nameof(StyleableItem.MaskVisible)
        }.ToList();

        #endregion
    }
}
