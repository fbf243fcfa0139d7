using System.Linq;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Containers;
using Brabedex.Scripts.MirrorApp.FilesList;
using Brabedex.Scripts.MirrorApp.FilesList.Dialogs;
using Brabedex.Scripts.MirrorApp.FilesList.Sorting;
using Brabedex.Scripts.Notification;
using Brabedex.Scripts.PreviewApp;
using Brabedex.Scripts.PreviewApp.FileSystem;
using Brabedex.Scripts.PreviewApp.FilesList;
using Brabedex.Scripts.PreviewApp.Platforms.IOS;
using Brabedex.Scripts.UI.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brabedex.Player.Scenes
{
    /// <summary>
    /// The Mirror app's scenes: the files list (MirrorFiles, its first scene) and Mirror, which plays a file.
    /// </summary>
    public static class MirrorScenes
    {
        private const float HeaderHeight = 160;

        public static void BuildMirrorFiles()
        {
            var canvas = SceneBuilder.Root("Canvas", typeof(Canvas), typeof(GraphicRaycaster));
            var files = canvas.Child("Files", typeof(MirrorFilesView), typeof(ExternalFileLoaderIOS)).Stretched();
            // The list below the header; its image catches the pointer on its empty area, so that it is pulled there too.
            var list = files.Child("List", typeof(Image), typeof(ScrollRectEx), typeof(MirrorFilesListView)).Stretched();
            var listRect = (RectTransform)list.transform;
            listRect.sizeDelta = new Vector2(0, -HeaderHeight);
            listRect.anchoredPosition = new Vector2(0, -HeaderHeight / 2);
            var content = AtTop(list.Child("Content"), 0);
            list.Serialized<ScrollRectEx>("_content", content.transform);
            list.GetComponent<ScrollRectEx>().horizontal = false;
            var item = AtTop(content.Child("MirrorFileComponent", typeof(MirrorFileComponent)), 160);
            // The delete button at the row's right end, behind the item, which slides left to uncover it.
            var delete = item.Child("DeleteButton", typeof(Image), typeof(Button)).Sized(200, 160);
            var deleteRect = (RectTransform)delete.transform;
            deleteRect.anchorMin = deleteRect.anchorMax = new Vector2(1, 0.5f);
            deleteRect.anchoredPosition = new Vector2(-100, 0);
            var row = item.Child("Item", typeof(Image), typeof(Button), typeof(SlideDelete)).Stretched();
            row.Child("FileName", typeof(Text));
            row.Child("CreationTime", typeof(Text));
            row.Child("LastOpenTime", typeof(Text));
            item.Child("Loading");
            list.Child("Loader", typeof(ScrollRectLoader)).Child("Icon");
            // The header comes after the list, so that its sorting popup lies over the list.
            var header = AtTop(files.Child("Header"), HeaderHeight);
            // The search toggle at the header's left end.
            var search = header.Child("Search", typeof(MirrorFilesSearch)).Sized(160, 160);
            var searchRect = (RectTransform)search.transform;
            searchRect.anchorMin = searchRect.anchorMax = new Vector2(0, 0.5f);
            searchRect.anchoredPosition = new Vector2(80, 0);
            search.Child("SearchToggle", typeof(Image), typeof(Toggle)).Stretched().Child("Checkmark");
            search.Child("Input", typeof(InputField));
            // The sorting button at the header's right end and, below it, its popup with a button a row.
            var sorting = header.Child("Sorting", typeof(MirrorSorting)).Sized(160, 160);
            var sortingRect = (RectTransform)sorting.transform;
            sortingRect.anchorMin = sortingRect.anchorMax = new Vector2(1, 0.5f);
            sortingRect.anchoredPosition = new Vector2(-80, 0);
            sorting.Child("SortingButton", typeof(Image), typeof(Button)).Stretched();
            var popup = sorting.Child("SortingPopup", typeof(SortingPopup)).Sized(400, 360);
            ((RectTransform)popup.transform).anchoredPosition = new Vector2(-120, -260);
            AtTop(popup.Child("ByNameButton", typeof(Image), typeof(Button)), 120);
            AtTop(popup.Child("LastUsedButton", typeof(Image), typeof(Button)), 120, 120);
            AtTop(popup.Child("LastAddedButton", typeof(Image), typeof(Button)), 120, 240);
            LoadingBar(files);
            files.Child("Content").Child("NoFilesFound", typeof(Image), typeof(Button)).Sized(600, 160);
            var error = files.Child("ModalCover", typeof(MirrorDialogs)).Stretched().Child("ErrorDialog", typeof(MirrorErrorDialog));
            error.Child("Text", typeof(Text));
            error.Child("CancelButton", typeof(Button), typeof(ButtonParts)).Child("Text", typeof(Text));
            SceneBuilder.Root("EventSystem", typeof(EventSystem));
        }

        public static void BuildMirror()
        {
            var canvas = SceneBuilder.Root("Canvas", typeof(Canvas), typeof(GraphicRaycaster), typeof(MirrorApplication));
            // The panel sizes itself from its top left corner, and its artboard stands there, as the editor's
            // preview panel's does, until the panel centres it.
            var panel = canvas.Child("MirrorApplicationPanel", typeof(MirrorApplicationPanel), typeof(MirrorWorkspace));
            var panelRect = (RectTransform)panel.transform;
            panelRect.anchorMin = panelRect.anchorMax = panelRect.pivot = new Vector2(0, 1);
            var artboard = panel.Child("ArtboardPreview", typeof(Image), typeof(RectMask2D), typeof(ArtboardPreview));
            var artboardRect = (RectTransform)artboard.transform;
            artboardRect.anchorMin = artboardRect.anchorMax = artboardRect.pivot = new Vector2(0, 1);
            EditorScenes.ItemContent(artboard);
            var loading = canvas.Child("MirrorLoading", typeof(MirrorLoading)).Stretched();
            loading.Child("LoadingText", typeof(Text));
            LoadingBar(loading);
            canvas.Child("NotificationView", typeof(CanvasGroup), typeof(NotificationView)).Inactive().Child("Text", typeof(Text));
        }

        // Stretched across its parent's top (or a row lower by top), growing down: a vertical list's content and rows.
        private static GameObject AtTop(GameObject gameObject, float height, float top = 0)
        {
            var rect = (RectTransform)gameObject.transform;
            rect.anchorMin = new Vector2(0, 1);
            rect.anchorMax = Vector2.one;
            rect.pivot = new Vector2(0.5f, 1);
            rect.sizeDelta = new Vector2(0, height);
            rect.anchoredPosition = new Vector2(0, -top);
            return gameObject;
        }

        private static void LoadingBar(GameObject parent)
        {
            var bar = parent.Child("LoadingBar", typeof(LoadingBar));
            bar.Child("Thumb");
            bar.Child("InfiniteThumb");
        }

        // The files list while it shows, else the played file (see Playing), and the error shown.
        public static string Shows()
        {
            var files = Object.FindObjectOfType<MirrorFilesView>();
            var shown = Playing() ?? (files != null && files.IsVisible
                ? "Files: " + string.Join(", ", files.ListView.DataSource.Select(f => f == MirrorFile.Loading ? "..." : f.FileNameWithoutExtension))
                : string.Empty);
            var error = Object.FindObjectOfType<MirrorErrorDialog>();
            return error != null && error.IsVisible ? shown + "; error: " + error.GetComponentInChildren<Text>().text : shown;
        }

        // The Mirror scene's loading text while it loads, then the played artboard with its items; null
        // when the scene is not loaded.
        public static string Playing()
        {
            var panel = Object.FindObjectOfType<MirrorApplicationPanel>();
            if (panel == null)
            {
                return null;
            }
            var loading = panel.transform.parent.GetComponentInChildren<MirrorLoading>(true);
            if (loading.IsVisible)
            {
                return loading.LoadingText.gameObject.activeSelf ? loading.LoadingText.text : "Loading";
            }
            var items = panel.Artboard.Where(i => i != panel.Artboard).Select(i => i.ItemName);
            return $"Playing {panel.Artboard.ItemName}: {string.Join(", ", items)}";
        }
    }
}
