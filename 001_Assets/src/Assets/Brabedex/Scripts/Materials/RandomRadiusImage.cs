/*
 * Copies the image's material in Awake and assigns the copy back, so edits to it affect only this
 * image; OnDestroy destroys the copy.
 */
using Assets.Telriren.UnityTools.Behaviour;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Material = UnityEngine.Material;

namespace Assets.Brabedex.Scripts.Materials
{
    /// <inheritdoc />
    /// <summary>
    /// Gives the image its own material instance.
    /// </summary>
    [RequireComponent(typeof(Image)), UsedImplicitly]
    public class RandomRadiusImage : BehaviourBase
    {
        private Image _image;
        private Material _material;

        /// <inheritdoc />
        protected override void Awake()
        {
            base.Awake();

            _image = GetComponent<Image>();
            // The copy takes its shader and properties from the material the Image currently
            // reports.
            _material = new Material(_image.material);
            _image.material = _material;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (_material != null)
            {
                // Runtime-created materials are not freed along with their GameObject, so this one
                // is destroyed explicitly.
                Destroy(_material);
            }
        }
    }
}
