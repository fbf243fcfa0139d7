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

        /// <inheritdoc />
        protected override void Awake()
        {
            base.Awake();

            _image = GetComponent<Image>();
            _image.material = new Material(_image.material);
        }
    }
}
