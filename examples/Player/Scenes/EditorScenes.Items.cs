using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Media.SVG;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Player.Scenes
{
    public static partial class EditorScenes
    {
        // The workspace items' prefabs and the settings they read, which the Mirror app and the web player
        // load too. The shader is a name only: nothing is drawn.
        private static void RegisterItemAssets()
        {
            SceneBuilder.Prefab("Prefabs/Config/BrabedexConfig", "BrabedexConfig", null, typeof(BrabedexConfig))
                .Serialized<BrabedexConfig>(nameof(BrabedexConfig.RectanglesShader), Shader.Find("Brabedex/RoundedRectangle"));
            SceneBuilder.Prefab("Prefabs/UI/Artboard/Artboard", "Artboard", artboard =>
            {
                // Its origin is its top left corner, as its children's is, and it stays at its container's.
                var rect = (RectTransform)artboard.transform;
                rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0, 1);
                ItemContent(artboard);
                artboard.Child("TargetSelection", typeof(Image)).Stretched().Inactive();
            }, typeof(Image), typeof(Artboard), typeof(ArtboardTarget));
            // Its content answers for the rectangle where a press finds it, also where it is scrolled or dragged away.
            SceneBuilder.Prefab("Prefabs/WorkspaceItems/Rectangle", "Rectangle", rectangle => ItemContent(rectangle).With(typeof(ItemSelectableProvider)),
                typeof(Image), typeof(Rectangle));
            // Its root catches the pointer; its text takes it only while it is edited (TextEditContainer).
            SceneBuilder.Prefab("Prefabs/WorkspaceItems/TextItem", "TextItem", text =>
            {
                var input = text.Child("TextItemInputField", typeof(TextItemInputField)).Stretched();
                input.GetComponent<InputField>().textComponent = input.Child("Text", typeof(Text)).Stretched().GetComponent<Text>();
                input.GetComponent<InputField>().textComponent.raycastTarget = false;
            }, typeof(Image), typeof(TextItem));
            SceneBuilder.Prefab("Prefabs/WorkspaceItems/SymbolItem", "SymbolItem", symbol =>
            {
                var preview = symbol.Child("SymbolItemArtboardPreview", typeof(Image), typeof(RectMask2D), typeof(SymbolItemArtboardPreview)).Stretched();
                ItemContent(preview);
            }, typeof(Image), typeof(SymbolItem));
            SceneBuilder.Prefab("Prefabs/WorkspaceItems/SVGContent", "SVGContent", null, typeof(SVGImage), typeof(SVGContent));
        }

        internal static GameObject ItemContent(GameObject item)
        {
            // The origin of the content and of the children is the item's top left corner, as an item's own is
            // (WorkspaceConstants.DefaultAnchor, ItemBase.DefaultChildrenOffset); a preview's scroll lies there.
            var content = item.Child("Content", typeof(Image), typeof(ItemImage)).Stretched();
            ((RectTransform)content.transform).pivot = new Vector2(0, 1);
            var children = (RectTransform)item.Child("Children").transform;
            children.anchorMin = children.anchorMax = new Vector2(0, 1);
            children.sizeDelta = Vector2.zero;
            return content;
        }
    }
}
