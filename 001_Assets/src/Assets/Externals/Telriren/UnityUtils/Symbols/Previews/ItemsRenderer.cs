/*
 * Renders a workspace item into a texture through a dedicated camera and canvas. The camera and
 * canvas stay inactive and are switched on only for the length of a render. RenderItem moves the
 * item under the render canvas, centres it, sets it to the requested scale and asks the camera for
 * a texture of the item's scaled size. RenderText wraps RenderItem and swaps the camera background
 * and the text material for that one render. Setting Test in the inspector re-renders at the last
 * used size.
 */
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.UI.Layers;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Externals.Telriren.UnityUtils.Symbols.Previews
{
	public class ItemsRenderer : RectTransformBehaviour
	{
		private ItemsRendererCamera _camera;

		public CanvasScaler CanvasScaler { get; private set; }
		private Root _root;
		private Canvas _canvas;
		public Material TextMaterial;
		public bool Test;

		protected override void Awake()
		{
			base.Awake();
			_root = FindObjectOfType<Root>();
			// The camera and the canvas scaler are looked up through a GetComponent overload that
			// also takes a name.
			_camera = GetComponent<ItemsRendererCamera>("ItemsRendererCamera");
			CanvasScaler = GetComponent<CanvasScaler>("ItemsRendererCanvas");
			_canvas = CanvasScaler.GetComponent<Canvas>();
		}

		private void SetRenderObjectsActive(bool value)
		{
			_camera.gameObject.SetActive( value );
			CanvasScaler.gameObject.SetActive( value );
		}

		protected override void Start()
		{
			base.Start();
			// The render objects start inactive, and only RenderItem and the Test path switch them
			// on.
			SetRenderObjectsActive( false );
		}

		// Update is called once per frame
		void Update()
		{
			if ( Test )
			{
				Test = false;
				SetRenderObjectsActive( true );
				// Debug path: re-renders at the size of the most recent RenderItem call, or
				// 400x400 if there has been none.
				_camera.RefreshOrthographicSize( _lastSize.y );
				_camera.Render( _lastSize );
				SetRenderObjectsActive( false );
			}
		}

		/// <summary>
		/// Both the background colour and the text material are saved first and put back after
		/// RenderItem returns. The background is the item's colour passed through Change with an
		/// alpha of 0f.
		/// </summary>
		public Texture2D RenderText( TextItem item, float scale = 1f )
		{
			var oldBkg = _camera.Camera.backgroundColor;
			_camera.Camera.backgroundColor = ((Color)item.Color).Change( null, null, null, 0f );
			var oldTextMaterial = item.Input.textComponent.material;
			item.Input.textComponent.material = TextMaterial;
			Texture2D result = RenderItem( item, scale );
			_camera.Camera.backgroundColor = oldBkg;
			item.Input.textComponent.material = oldTextMaterial;	
			return result;
		}

		private Vector2 _lastSize = new Vector2( 400, 400 );

		public Texture2D RenderItem(ItemBase item, float scale = 1f)
		{
			SetRenderObjectsActive( true);

			// The output size is the item's absolute size times scale. For example, 200x100 at
			// scale 2 gives a 400x200 texture.
			var size = item.SizeAbs * scale;
			_lastSize = size;
			
			// The canvas is in world space only during the render and is set back to
			// ScreenSpaceCamera afterwards.
			_canvas.renderMode = RenderMode.WorldSpace;
			Texture2D texture2D;
			// The item is reparented, rotated, scaled and re-pivoted only inside this using scope,
			// which is built around the item's RectTransform.
			using( new RestoreLocalTransform( item.RectTransform ) )
			{
				item.transform.SetParent( CanvasScaler.transform, false );
				item.transform.localRotation = Quaternion.identity;
				item.transform.localScale = Vector3.one * scale;
				// A centred pivot at local position zero puts the item in the middle of the
				// camera's view.
				item.RectTransform.pivot = new Vector2( 0.5f, 0.5f );

				item.transform.localPosition = Vector3.zero;

				texture2D = _camera.Render( size );
			}
			_canvas.renderMode = RenderMode.ScreenSpaceCamera;
			
			SetRenderObjectsActive( false);

			return texture2D;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
		}
	}
}
