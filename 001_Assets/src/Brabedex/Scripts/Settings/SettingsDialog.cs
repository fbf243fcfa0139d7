/*
 * The preferences dialog: the interface scale and the largest video resolution, kept in the
 * application's data file when confirmed.
 */
using System.Globalization;
using Assets.Brabedex.Scripts.Constants;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.UI;

namespace Brabedex.Scripts.Settings
{
    public class SettingsDialog : DialogBase
    {
        private InputField _interfaceScale;
        private InputField _maxVideoResolution;

        protected override void Awake()
        {
            base.Awake();
            _interfaceScale = this.GetComponentInChildren<InputField>("InterfaceScale", true);
            _maxVideoResolution = this.GetComponentInChildren<InputField>("MaxVideoResolution", true);
        }

        public void Show()
        {
            DoShow();
            var data = BrabedexData.Instance;
            _interfaceScale.text = data.InterfaceScale.ToString(CultureInfo.InvariantCulture);
            _maxVideoResolution.text = data.MaxVideoResolution.ToString(CultureInfo.InvariantCulture);
        }

        protected override void OnYes()
        {
            var data = BrabedexData.Instance;
            float value;
            if (float.TryParse(_interfaceScale.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                data.InterfaceScale = value;
            }
            if (float.TryParse(_maxVideoResolution.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                data.MaxVideoResolution = value;
            }
            data.Save();
            OnCancel();
        }
    }
}
