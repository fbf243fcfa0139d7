/*
 * Keeps a Unity UI mask component on the item's MaskImage object in step with the item's mask
 * setting and its on-screen transform. RefreshMask removes the mask when this behaviour is
 * disabled or masking is off. Otherwise it picks RectMask2D when the item is unrotated,
 * rectangular and not mirrored, and the stencil Mask in any other case. Update feeds the world
 * rotation and scale sign into properties that refresh only when they change, and LateUpdate
 * repeats the refresh once after each enable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Brabedex.Scripts.Effects.Masking
{
    public class ItemMask<T> : RectTransformBehaviour where T : ItemBase, IMaskItem
    {
	    /// <summary>
	    /// When masking is on and the item's own color is fully transparent, the image is drawn in
	    /// this opaque green and showMaskGraphic is turned off, so the mask shape comes from an
	    /// opaque graphic that stays hidden.
	    /// </summary>
	    private const float MaskedZeroAlpha = 1f;
	    /// <summary>
	    /// Starts on, so the first LateUpdate after creation also refreshes the mask.
	    /// </summary>
	    private readonly Flag _isJustEnabled = new Flag(true);
	    private static readonly Color MaskedColor = Color.green.Change(alpha: MaskedZeroAlpha);
	    public UIBehaviour Mask { get; private set; }
	    private T _maskItem;
	    private float _globalRotation;
	    private bool _isScaleInverted;
	    private int _enabledFrame;

	    protected override void Awake()
	    {
		    base.Awake();
		    _maskItem = GetComponent<T>();
		    RefreshMask();
	    }
	
	    private float GlobalRotation
	    {
		    get => _globalRotation;
		    set
		    {
			    if (_globalRotation != value)
			    {
				    _globalRotation = value;
				    RefreshMask();
			    }
		    }
	    }

	    private bool IsScaleInverted
	    {
		    get => _isScaleInverted;
		    set
		    {
			    if (_isScaleInverted != value)
			    {
				    _isScaleInverted = value;
				    RefreshMask();
			    }
		    }
	    }
	    
	    public virtual void RefreshMask()
	    {
		    if (!enabled)
		    {
			    if (Mask != null)
			    {
				    DestroyMask();
			    }
			    return;
		    }

		    EnableMask();
	    }

	    private void EnableMask()
	    {
		    // If Content now points at a different object than the one holding Mask, the old
		    // component is dropped so a new one is built.
		    if (Mask != null && Mask.gameObject != _maskItem.Content.gameObject)
		    {
			    DestroyMask();
		    }
		    
		    var maskType = GetMaskType();
		    // A change of mask type destroys the old component and adds the new one; a null type
		    // with an existing mask only removes it.
		    if (maskType != Mask?.GetType())
		    {
			    if (Mask != null)
			    {
				    DestroyMask();
			    }

			    if (maskType != null)
			    {
				    Mask = _maskItem.MaskImage.rectTransform.gameObject.AddComponent(maskType) as UIBehaviour;
			    }
		    }
		    
		    RefreshColor();
	    }

	    private void DestroyMask()
	    {
		    // DestroyImmediate removes the component within the same frame, before AddComponent
		    // puts a replacement on the same object.
		    DestroyImmediate(Mask);
		    Mask = null;
	    }

	    protected override void OnEnable()
	    {
		    base.OnEnable();
		    // Only the first OnEnable in a frame refreshes immediately and arms the extra refresh
		    // in LateUpdate.
		    if (_enabledFrame != Time.frameCount)
		    {
			    _enabledFrame = Time.frameCount;
			    _isJustEnabled.SetOn();
			    RefreshMask();
		    }
	    }

	    public void RefreshColor()
	    {
		    var isMaskAvailable = Mask is UnityEngine.UI.Mask;
		    // Masked look applies only with the stencil Mask: RectMask2D, or color alpha above
		    // zero, keeps the item's own color.
		    var isMasked = _maskItem.IsMaskEnabled && _maskItem.Color.A == 0 && isMaskAvailable;
		    _maskItem.MaskImage.color = isMasked ? MaskedColor : _maskItem.Color;

		    if (isMaskAvailable)
		    {
			    ((UnityEngine.UI.Mask)Mask).showMaskGraphic = !isMasked;
		    }
	    }

	    private System.Type GetMaskType()
	    {
		    if (_maskItem.IsMaskEnabled)
		    {
			    // Example: rotation 0, rectangular shape and positive scale give RectMask2D; a z
			    // rotation of 90 or a negative lossy scale on either axis gives the stencil Mask.
			    if (GlobalRotation.FuzzyEqualsZero() && !_maskItem.IsNonRectMask && !IsScaleInverted)
			    {
				    return typeof(RectMask2D);
			    }
			    return typeof(UnityEngine.UI.Mask);
		    }

		    return null;
	    }

	    public void OnChildStrokeChange()
	    {
		    gameObject.FixGameObjectPosition();
	    }

	    public void Update()
	    {
		    GlobalRotation = transform.rotation.eulerAngles.z;
		    // Both setters compare before refreshing, so assigning every frame does no work while
		    // the transform is unchanged.
		    IsScaleInverted = transform.lossyScale.x < 0 || transform.lossyScale.y < 0;
	    }

	    public void LateUpdate()
	    {
		    if (_isJustEnabled.Use())
		    {
			    RefreshMask();
		    }
	    }

	    public void OnSetMaterial()
	    {
		    if (Mask.GetType() == typeof(UnityEngine.UI.Mask))
		    {
			    gameObject.FixGameObjectPosition();
		    }
	    }
    }
}
