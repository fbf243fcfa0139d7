/*
 * Renders each artboard of a symbol to a texture, saves it through the workspace file manager and
 * shows it on the artboard as a preview sprite; it can also reload saved textures instead. Awake
 * gathers the camera, renderer and canvas pieces and finds the scene's Root. Start copies Root's
 * canvas scale factor and scale onto the render canvas so renders match the on-screen scale. Batch
 * rendering and loading do nothing while DebugConstants.UseSymbolPreviews is false.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.CameraControl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Previews
{
    public class SymbolPreviewRenderer : RectTransformBehaviour
    {
        private const float SizeMult = 1f;
        private ItemsRendererCamera _camera;
        private global::Brabedex.Scripts.UI.Layers.Root _root;
        private Canvas _canvas;
        private CanvasScaler _canvasScaler;
        private ItemsRenderer _itemsRenderer;
        
        protected override void Awake()
        {
            base.Awake();
            _camera = GetComponentInChildren<ItemsRendererCamera>(true);
            _root = global::Brabedex.Scripts.UI.Layers.Root.FindObjectOfType<global::Brabedex.Scripts.UI.Layers.Root>();
            _itemsRenderer = GetComponent<ItemsRenderer>();
            _canvas = _itemsRenderer.CanvasScaler.GetComponent<Canvas>();
            _canvasScaler = _itemsRenderer.CanvasScaler;
        }

        protected override void Start()
        {
            base.Start();
            var scaleFactor = _root.Canvas.GetComponent<CanvasScaler>().scaleFactor;
            _canvasScaler.scaleFactor = scaleFactor;
            _canvas.transform.localScale = _root.Canvas.transform.localScale;
        }
        
        public void RenderSymbol(Symbol symbol)
        {
            // Old previews are deleted before the new ones are saved.
            _root.Workspace.FileManager.DeleteSymbolPreview(symbol);
            
            foreach (var artboard in symbol.Root.Artboards)
            {
                RenderArtboardPreview(artboard);
            }
            
            symbol.OnGeneratePreview();
            
            symbol.TakeBackArtboards();
        }

        private void RenderArtboardPreview(Brabedex.Scripts.UI.Artboard artboard)
        {
            var textureToSave = _itemsRenderer.RenderItem(artboard, SizeMult);

            // The artboard is hidden right after its texture is taken.
            artboard.HideWithTransitions();
            
            _root.Workspace.FileManager.SaveSymbolPreview(artboard, textureToSave);
            
            SetPreviewToArtboard(artboard, textureToSave);
        }

        private static void SetPreviewToArtboard(Brabedex.Scripts.UI.Artboard artboard, Texture2D textureToSave)
        {
            var sprite = CreateSprite(textureToSave);
            artboard.PreviewSprite = sprite;
        }

        private static Sprite CreateSprite(Texture2D textureToSave)
        {
            // The sprite spans the whole texture, with its pivot at the bottom-left corner.
            return Sprite.Create(textureToSave, textureToSave.Rect(), Vector2.zero);
        }

        public void RenderSymbols(System.Collections.Generic.List<Symbol> symbols)
        {
            if (DebugConstants.UseSymbolPreviews == false)
                return;
            
            foreach (var symbol in symbols)
                RenderSymbol(symbol);
        }

        public void LoadPreviews(Symbol symbol)
        {
            if (DebugConstants.UseSymbolPreviews == false)
                return;
            
            var anySprite = false;
            foreach (var artboard in symbol.Root.Artboards)
            {
                var symbolPreview = _root.Workspace.FileManager.GetSymbolPreview(artboard);
                // Loading stops at the first artboard with no saved preview. With artboards A, B
                // and C and none saved for B, only A gets a sprite and OnGeneratePreview still
                // runs; with none for A, nothing is set and it does not run.
                if (symbolPreview == null)
                    break;
                
                SetPreviewToArtboard(artboard, symbolPreview);
                anySprite = true;
            }

            if (anySprite)
                symbol.OnGeneratePreview();
        }
    }
}
