/*
 * Builds a text item and an artboard in code for tests, without loading a prefab. Each builder
 * first initializes the engine loop, then the child objects, and adds the item component last.
 */
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Tests.WorkspaceItems
{
    /// <summary>
    /// Builds items as their prefabs hold them: the children that the items' Awake looks up are made first.
    /// </summary>
    public static class TestItems
    {
        public static TextItem Text()
        {
            EngineLoop.Initialize();
            var item = new GameObject("TextItem", typeof(RectTransform));
            var input = Child(item, "Input");
            var text = Child(input, "Text").AddComponent<Text>();
            // The input field's textComponent points at the nested Text, so the item finds its
            // text under Input/Text.
            input.AddComponent<TextItemInputField>().textComponent = text;
            return item.AddComponent<TextItem>();
        }

        public static Artboard Artboard()
        {
            EngineLoop.Initialize();
            var item = new GameObject("Artboard", typeof(RectTransform));
            Child(item, "Content").AddComponent<Image>();
            Child(item, "Children");
            return item.AddComponent<Artboard>();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name, typeof(RectTransform));
            // Passing false to SetParent keeps the child's local transform values instead of
            // preserving its world position.
            child.transform.SetParent(parent.transform, false);
            return child;
        }
    }
}
