/*
 * Manages template choice in the video export dialog. It clones a hidden prototype into one toggle
 * per built-in template and keeps CurrentTemplate in step with the selected toggle. A custom
 * toggle and button let the user load a template from a chosen folder instead. Any change
 * re-renders the preview container, passes its size to the settings as the original size, and
 * lines up the shadow rect. If loading a custom template fails, the selection falls back to the
 * first built-in template and the error appears in the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Mokus.UnityUtils.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brabedex.Scripts.Video
{
    public class ExportVideoTemplateSelector : BehaviourBase
    {
        readonly List<TemplateToggle> _toggles = new List<TemplateToggle>();
        TemplateContainer _template;
        RectTransform _templateShadow;
        RectTransform _templateView;
        RectTransform _templateToggles;
        ModalDialogs _modalDialogs;
        Button _loadCustomTemplateButton;
        ToggleParts _customTemplateToggle;
        TemplateData _customTemplate;

        TemplateToggle _defaultToggle;

        ExportVideoSettings _settings;
        ExportVideoDialog _dialog;

        /// <summary>
        /// Set in Start. OnEnable first runs before Start, and this flag skips the refresh until
        /// the templates are loaded.
        /// </summary>
        bool _started;

        /// <summary>
        /// Read on every access, so it always follows the workspace's current preview resolution.
        /// </summary>
        Vector2 VideoSize { get { return _modalDialogs.Root.Workspace.Preview.VideoResolution; } }
        public TemplateData CurrentTemplate { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            _template = GetComponent<TemplateContainer>("TemplateView/TemplateContainer");
            _templateView = (RectTransform) transform.Find("TemplateView");
            _templateShadow = (RectTransform) _templateView.Find("TemplateShadow");
            _modalDialogs = GetComponentInParent<ModalDialogs>();
            _settings = GetComponent<ExportVideoSettings>("Settings");
            _dialog = GetComponent<ExportVideoDialog>();
            _template.IsWatermarkVisible = DebugConstants.IsWatermarkVisible;
        }

        protected override void Start()
        {
            base.Start();
            LoadTemplates();
            _started = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_started)
                RefreshTemplate();
        }

        public void ShowVideo(string videoPath)
        {
            _template.ShowVideo(videoPath, VideoSize);
        }

        void OnTemplateToggle(TemplateToggle toggle)
        {
            if (toggle.Toggle.isOn)
                SetTemplateOn(toggle);
        }

        void SetTemplateOn(TemplateToggle toggle)
        {
            toggle.Toggle.isOn = true;
            SetTemplateData(toggle.Data);
        }

        void SetTemplateData(TemplateData currentTemplate)
        {
            // The reference check stops a second refresh. Setting isOn in SetTemplateOn can fire
            // OnTemplateToggle, which re-enters here with the same data.
            if (currentTemplate == CurrentTemplate)
                return;
            CurrentTemplate = currentTemplate;
            RefreshTemplate();
        }

        void RefreshTemplate()
        {
            // SetData must come first, so Size already reflects the new template when it is passed
            // to the settings and the shadow.
            _template.SetData(CurrentTemplate, VideoSize);
            _settings.OriginalSize = _template.Size;
            _template.RefreshHomography();
            _templateShadow.localPosition = _template.RectTransform.localPosition;
            // Scales by the container's x scale to match its visible size. For example, a 400x300
            // template at scale 0.5 gives a 200x150 shadow.
            _templateShadow.SetSizeWithCurrentAnchors(_template.Size * _template.RectTransform.localScale.x);
            _dialog.HideMessages();
        }

        void LoadTemplates()
        {
            _templateToggles = (RectTransform) transform.Find("TemplateToggles");
            _loadCustomTemplateButton = _templateToggles.GetComponent<Button>("LoadCustomTemplateButton");
            _loadCustomTemplateButton.onClick.AddListener(LoadCustomTemplate);

            _customTemplateToggle = _templateToggles.GetComponent<ToggleParts>("CustomTemplateToggle");
            _customTemplateToggle.Toggle.onValueChanged.AddListener(OnCustomTemplate);

            var prototype = _templateToggles.GetComponent<TemplateToggle>("Toggle");
            // Walks the array backwards and moves each clone to first sibling. The toggles
            // therefore end up in array order, ahead of the prototype, the button and the custom
            // toggle.
            for (var i = ExportTemplates.Templates.Length-1; i >= 0; i--)
            {
                var data = ExportTemplates.Templates[i];
                var itemToggle = prototype.InstantiateThis(_templateToggles);
                itemToggle.transform.SetAsFirstSibling();
                itemToggle.Data = data;
                // Captures the loop-local itemToggle, so each listener reports its own toggle.
                itemToggle.Toggle.onValueChanged.AddListener(v => OnTemplateToggle(itemToggle));
                _toggles.Add(itemToggle);
                // The first built-in template becomes the default, which ShowError falls back to.
                if (i == 0)
                {
                    itemToggle.Toggle.isOn = true;
                    _defaultToggle = itemToggle;
                }
            }
            // Hidden only after cloning, because clones copy the prototype's active state.
            prototype.gameObject.SetActive(false);
        }

        void LoadCustomTemplate()
        {
            // Button callbacks can't await, so the async load is started here and its task is
            // handed to LogExceptions.
            DoLoadCustomTemplate().LogExceptions();
        }

        async Task DoLoadCustomTemplate()
        {
            var dir = await BrabedexFileDialog.OpenFolder(Messages.Dialogs.OpenTemplateFolder);
            if (dir != null)
            {
                // Created outside the try block, so an exception from this constructor is not
                // caught by the handlers below.
                var template = new TemplateData(string.Empty, dir);
                try
                {
                    // Stored only after SetTemplateData succeeds, so a failed load keeps the
                    // earlier custom template.
                    SetTemplateData(template);
                    _customTemplate = template;
                    // This can re-enter OnCustomTemplate. That call finds _customTemplate set, and
                    // SetTemplateData returns early on the same reference.
                    _customTemplateToggle.Toggle.isOn = true;
                }
                catch (TemplateException ex)
                {
                    ShowError(ex.Message);
                }
                catch
                {
                    ShowError(Messages.Dialogs.UnknownErrorWhileOpeningTemplate);
                }
            }
            else
            {
                // Re-selects the built-in toggle matching CurrentTemplate. If the current template
                // is the custom one, no toggle matches and nothing changes.
                var toggle = _toggles.FirstOrDefault(t => t.Data == CurrentTemplate);
                if (toggle != null)
                    SetTemplateOn(toggle);
            }
        }

        void ShowError(string message)
        {
            // Falls back to the default built-in template before the message is shown.
            SetTemplateOn(_defaultToggle);
            _dialog.ShowError(message);
        }

        void OnCustomTemplate(bool value)
        {
            // Acts only when switched on and while the default toggle is active in the hierarchy.
            // This way, state changes while the selector is hidden don't open the folder picker. A
            // previously loaded custom template is reused instead of asking for the folder again.
            if (value && _defaultToggle.gameObject.activeInHierarchy)
            {
                if (_customTemplate != null)
                {
                    SetTemplateData(_customTemplate);
                }
                else
                {
                    LoadCustomTemplate();
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }
    }
}
