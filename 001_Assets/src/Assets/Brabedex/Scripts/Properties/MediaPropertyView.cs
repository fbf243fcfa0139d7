/*
 * Shows the media file of the selected items as a preview, and opens a shared choose-media popup
 * when the panel is clicked. The popup reports back through events. A chosen file is imported
 * through a workspace command if needed and stored as the property value, and a null choice clears
 * it. The tint and enable switches change the Color and IsMediaEnabled properties. Each value
 * change redraws the preview and turns sibling editors off while the file is an SVG.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brabedex.Scripts.Commands.Assets;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Import;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Media.Commands;
using Brabedex.Scripts.Properties.Media;
using Assets.Brabedex.Scripts.Properties.Media;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

#pragma warning disable 649

namespace Assets.Brabedex.Scripts.Properties
{
    public class MediaPropertyView : EditorPropertyBase
    {
        ProportionalImageContainer _imageContainer;
        PointerEventsDispatcher _panel;
        private SelectableWithIcon _selectable;

        /// <summary>
        /// Editors found under the parent, including inactive ones, whose enabled state follows
        /// whether the current file is an SVG.
        /// </summary>
        private readonly List<ExternalDisabledEditors> _mediaDependentEditors = new List<ExternalDisabledEditors>();

        private ChooseMediaFilePopup ChooseMedia
        {
            // Null when any link in the chain is missing, so callers see no popup rather than an
            // exception.
            get { return PropertiesView?.Workspace?.Popups?.ChooseMedia; }
        }

        protected override void Awake()
        {
            base.Awake();
            _imageContainer = this.GetComponentInChildren<ProportionalImageContainer>("ImageContainer", true);
            _panel = GetComponentInChildren<PointerEventsDispatcher>();
            _panel.OnPointerClickEvent += OnPanelClick;
            _selectable = GetComponentInChildren<SelectableWithIcon>();
            // Makes sure a popup left open by another view starts hidden.
            HideChooseFileDialog();
            _mediaDependentEditors.AddRange(transform.parent.GetComponentsInChildren<ExternalDisabledEditors>(true));
        }

        private void OnChooseFileHide()
        {
            _selectable.IsPressed = false;
        }

        public override void OnHide()
        {
            base.OnHide();
            HideChooseFileDialog();
        }

        private void HideChooseFileDialog()
        {
            if (ChooseMedia != null)
            {
                ChooseMedia.IsVisible = false;
            }
        }

        private void OnPanelClick(PointerEventData obj)
        {
            // GetValue throws if IsMediaEnabled was not collected for the current selection; the
            // result is null when the selected items disagree.
            bool? visibleImage = (bool?) PropertiesView.GetValue(ItemProperty.IsMediaEnabled.ToString());
            // Value is null both when no file is set and when items hold different files, so the
            // selection is also checked item by item for any media file.
            bool hasImage = Value != null || Workspace.Selection.SelectedItems.Any(s => s.Item.GetPropertyValue(ItemProperty.MediaFile.ToString()) != null);
            var color = (SerializableColor?)PropertiesView.GetValue(ItemProperty.Color.ToString());
            ChooseMedia.Show((string)Value, visibleImage, hasImage, color);
            ChooseMedia.transform.position = _imageContainer.RectTransform.position;
            ChooseMedia.ChooseFileEvent += OnChooseFile;
            ChooseMedia.RemoveTintEvent += OnRemoveTint;
            ChooseMedia.ImageEnabledChangeEvent += OnImageEnabledChange;
            ChooseMedia.HideEvent += OnChooseFileHide;
            // Stays pressed until the popup's HideEvent reaches OnChooseFileHide.
            _selectable.IsPressed = true;
        }

        private void OnImageEnabledChange(bool value)
        {
            ChangeValue(ItemProperty.IsMediaEnabled.ToString(), value, true, true);
        }

        private void OnRemoveTint()
        {
            ChangeValue(ItemProperty.Color.ToString(), (SerializableColor)WorkspaceConstants.DefaultItemColor, true, true);
        }

        protected override void OnItemValueChanged()
        {
            UpdateContainer();

            // Compared without case, so "logo.SVG" and "logo.svg" both count; a null value counts
            // as not SVG.
            bool isSVG = Value != null && string.Equals(Path.GetExtension((string)Value), BrabedexFileConstants.SVGExtension, System.StringComparison.OrdinalIgnoreCase);

            foreach (ExternalDisabledEditors editors in _mediaDependentEditors)
            {
                editors.IsEnabled = !isSVG;
            }
        }

        private void UpdateContainer()
        {
            _imageContainer.HideImage();
            if (Value != null)
            {
                _imageContainer.ShowResource(PropertiesView.Workspace, (string) Value);
            }
        }

        private void OnChooseFile(string fileName)
        {
            if (fileName != null)
            {
                bool checkAll;

                // Gives null when no import action is created for the file; the lookup below runs
                // either way, so a file the media manager already knows is still picked up.
                ResourceAction action = ImportUtil.CreateImportResourceAction(Workspace, fileName, null, out checkAll);
                if (action != null)
                {
                    var command = new ImportMediaCommand(Workspace, action);
                    Workspace.ExecuteCommand(command, false);
                }

                // Only a valid resource replaces the value; otherwise the old value stays.
                MediaResource resource = Workspace.MediaManager.GetResourceByFile(fileName);
                if (resource.IsValid)
                {
                    ChangeValue(resource.ResourceFileName, true);
                }
            }
            else
            {
                // A null file name from the popup clears the media file.
                ChangeValue(null, true);
            }

            // Redraws the preview after every choice, including one that found no valid resource.
            UpdateContainer();
        }
    }
}
