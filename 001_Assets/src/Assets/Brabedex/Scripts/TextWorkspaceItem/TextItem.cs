/*
 * A workspace text item built from a prefab. On Awake it finds its input field, takes the input's
 * text component as raycast target and for layout, adds a disabled resizer and sets a default
 * text. Most properties read and write the text component directly and then dispatch a property
 * change; Text and Font dispatch only when the value differs. GetAdjustedSize rounds the laid-out
 * text size up, and both the resizer and the adjust size command resize the item to it.
 * DoSerialize hands the item to TextItemData.
 */
using System;
using Brabedex.Scripts.UI.ContextMenu;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.TextWorkspaceItem
{
    /// <summary>
    /// A text of the workspace. Its text and font live in the input field that edits it in place;
    /// unless it was renamed by hand, its name follows its text.
    /// </summary>
    [ResourcesPath("Prefabs/WorkspaceItems/TextItem")]
    public class TextItem : Item
    {
        /// <summary>
        /// One static array shared by all text items and returned as is by Editors, so a change to
        /// its contents would affect every text item.
        /// </summary>
        private static readonly EditorType[] EditorTypes = { EditorType.Item, EditorType.Text };

        /// <summary>
        /// Holds the font's name; the text component holds the font object, which the Font setter
        /// looks up from this name.
        /// </summary>
        private string _font;
        private float _letterSpacing;
        private bool _wasRenamed;

        /// <summary>
        /// Creates the item from its prefab, under parent when one is given; Workspace is assigned
        /// only after the prefab is instantiated.
        /// </summary>
        public static TextItem Instantiate(WorkspaceBase workspace, Transform parent = null)
        {
            var item = parent != null
                ? ResourcesSingleton<TextItem>.Instantiate(parent)
                : ResourcesSingleton<TextItem>.Instantiate();
            item.Workspace = workspace;
            return item;
        }

        public override ItemType ItemType => ItemType.Text;

        public override EditorType[] Editors => EditorTypes;

        public override Type ContextMenuType => typeof(TextItemContextMenu);

        // A text holds no items, as a symbol's instance holds none.
        public override bool CanBeParent(ItemBase item) => false;

        public TextItemInputField Input { get; private set; }

        public TextResizer Resizer { get; private set; }

        /// <summary>
        /// Input is set in Awake, and every text-component property below goes through it.
        /// </summary>
        private Text TextComponent => Input.textComponent;

        /// <summary>
        /// Turning this on makes the resizer fit the box to the text on each LateUpdate; turning it
        /// off leaves the size as it is.
        /// </summary>
        public bool IsResizerEnabled
        {
            get { return Resizer.enabled; }
            set { Resizer.enabled = value; }
        }

        /// <summary>
        /// The size of the text as it is laid out
        /// </summary>
        public Vector2 ExactTextSize => new Vector2(TextComponent.preferredWidth, TextComponent.preferredHeight);

        /// <summary>
        /// The size of the text rounded up to whole units: the size that fits it
        /// </summary>
        public Vector2 GetAdjustedSize()
        {
            var size = ExactTextSize;
            // For example, a laid-out size of 40.2 by 18 becomes 41 by 18; Ceil never rounds down,
            // so the text always fits.
            return new Vector2(Mathf.Ceil(size.x), Mathf.Ceil(size.y));
        }

        /// <summary>
        /// Whether the item is as large as its text
        /// </summary>
        public bool IsSizeJust => SizeAbs.FuzzyEquals(GetAdjustedSize());

        protected override void Awake()
        {
            base.Awake();
            // The true argument includes inactive children, so the input field is found even when
            // it is disabled.
            Input = GetComponentInChildren<TextItemInputField>(true);
            // Pointer hits on the item are taken from the text graphic.
            RaycastContent = TextComponent;
            Resizer = gameObject.ForceComponent<TextResizer>();
            // The resizer starts disabled, so the item keeps its size until IsResizerEnabled is
            // set.
            Resizer.enabled = false;
            // A text component without a font leaves _font null.
            _font = TextComponent.font != null ? TextComponent.font.name : null;
            // Set through the property, so a change is dispatched when the default differs from
            // the prefab's text.
            Text = Messages.DefaultTextItemText;
        }

        [ItemProperty(false, null, true, bindingType: BindingType.Discrete)]
        public string Text
        {
            get { return Input.text; }
            set
            {
                // Setting the same text does nothing and dispatches nothing; otherwise the text
                // component is written along with the input field, so both hold the same text.
                if (Input.text != value)
                {
                    Input.text = value;
                    TextComponent.text = value;
                    DispatchPropertyChange(ItemProperty.Text);
                }
            }
        }

        [ItemProperty(false, null, true, bindingType: BindingType.Discrete)]
        public string Font
        {
            get { return _font; }
            set
            {
                if (_font != value)
                {
                    _font = value;
                    // The new font object is fetched by name at the current FontSize.
                    TextComponent.font = FontManager.GetFont(value, FontSize);
                    DispatchPropertyChange(ItemProperty.Font);
                }
            }
        }

        [ItemProperty(false, null, true, bindingType: BindingType.Discrete)]
        public TextAnchor Align
        {
            get { return TextComponent.alignment; }
            set
            {
                // Unlike Text and Font, this setter and the ones below it dispatch a change even
                // when the value is the same.
                TextComponent.alignment = value;
                DispatchPropertyChange(ItemProperty.Align);
            }
        }

        [ItemProperty(false, null, true, bindingType: BindingType.Discrete)]
        public int FontSize
        {
            get { return TextComponent.fontSize; }
            set
            {
                TextComponent.fontSize = value;
                DispatchPropertyChange(ItemProperty.FontSize);
            }
        }

        [ItemProperty(false, null, true, bindingType: BindingType.Discrete)]
        public FontStyle FontStyle
        {
            get { return TextComponent.fontStyle; }
            set
            {
                TextComponent.fontStyle = value;
                DispatchPropertyChange(ItemProperty.FontStyle);
            }
        }

        [ItemProperty(true, bindingType: BindingType.Interpolated)]
        public float LineSpacing
        {
            get { return TextComponent.lineSpacing; }
            set
            {
                TextComponent.lineSpacing = value;
                DispatchPropertyChange(ItemProperty.LineSpacing);
            }
        }

        [ItemProperty(true, bindingType: BindingType.Interpolated)]
        public float LetterSpacing
        {
            get { return _letterSpacing; }
            set
            {
                _letterSpacing = value;
                DispatchPropertyChange(ItemProperty.LetterSpacing);
            }
        }

        [ItemProperty(false, null, true, bindingType: BindingType.Discrete)]
        public bool AlignByGeometry
        {
            get { return TextComponent.alignByGeometry; }
            set
            {
                TextComponent.alignByGeometry = value;
                DispatchPropertyChange(ItemProperty.AlignByGeometry);
            }
        }

        /// <summary>
        /// Whether the item got a name of its own; until then its name follows its text
        /// </summary>
        [ItemProperty(false, null, false, bindingType: BindingType.NoBinding)]
        public bool WasRenamed
        {
            // Stored without any change dispatch; ChangeTextCommand reads it to decide whether a
            // new text also renames the item.
            get { return _wasRenamed; }
            set { _wasRenamed = value; }
        }

        [ItemProperty(true, bindingType: BindingType.Interpolated)]
        public override SerializableColor Color
        {
            // Converted implicitly to and from SerializableColor; the value lives only in the text
            // component.
            get { return TextComponent.color; }
            set
            {
                TextComponent.color = value;
                DispatchPropertyChange(ItemProperty.Color);
            }
        }

        protected override ISerializedItemData DoSerialize(ISerializationConfig config = null)
        {
            // Saving is delegated to TextItemData, built from this item and the optional config.
            return new TextItemData(this, config);
        }
    }
}
