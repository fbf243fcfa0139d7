/*
 * Used in a using block to keep the selected artboard fixed on screen while the workspace changes.
 * The constructor records the artboard's world position, and Dispose scrolls the workspace by the
 * distance the artboard moved. When an axis is given, only part of the movement is corrected.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.Geometry;
using UnityEngine;
using static Assets.Telriren.UnityUtils.UnityExtensions.RectTransformExtensions;
using static Assets.Telriren.UnityUtils.UnityExtensions.Vector2Extensions;
using static Assets.Telriren.UnityUtils.Geometry.AxisExtensions;

namespace Brabedex.Scripts.WorkspaceParts
{
    public struct KeepArtboardPosition : System.IDisposable
    {
        private readonly Vector2 _position;
        private readonly Artboard _selectedArtboard;
        private readonly Workspace _workspace;
        private readonly Axis? _axis;

        public KeepArtboardPosition(Workspace workspace, Axis? axis = null)
        {
            _workspace = workspace;
            _axis = axis;
            // With no selected container nothing is recorded, and Dispose then does nothing.
            if (_workspace.SelectedContainer != null)
            {
                _selectedArtboard = _workspace.SelectedContainer.Artboard;
                _position = (Vector2) _selectedArtboard.RectTransform.position;
            }
            else
            {
                _position = new Vector2();
                _selectedArtboard = null;
            }
        }

        /// <summary>
        /// Returns selected artboard to it's original position.
        /// </summary>
        public void Dispose()
        {
            // Skips the correction if the selection moved to another artboard inside the block.
            if (_selectedArtboard != null && _workspace.SelectedContainer != null && _workspace.SelectedContainer.Artboard == _selectedArtboard)
            {
                var oldPosition = (Vector2)_selectedArtboard.RectTransform.position;
                if (!oldPosition.FuzzyEquals(_position))
                {
                    // Scrolling by start minus current puts the artboard back. For example, start
                    // (100,50) and now (80,50) give a move of (20,0).
                    var delta = _position - oldPosition;
                    if (_axis.HasValue)
                        delta = delta.Set(0, _axis.Value.Other2D());
                    _workspace.ScrollableContainer.MoveBy(delta);
                }
            }
        }
    }
}
