/*
 * Stores fractions but shows and reads percents. 0.255 shows as "25.5%", and typing " 40% " is
 * trimmed to "40", parsed, and divided by 100 to give 0.4. The percent sign may be left out when
 * typing.
 */
using System.Globalization;

namespace Assets.Telriren.UnityUtils.UI.Controls.Numeric
{
    // A numeric stepper that shows its value in percents: 1 is shown as "100%".
    public class PercentsNumericStepper : NumericStepper
    {
        private const float Percents = 100;
        private const string PercentSign = "%";

        protected override string ToText(float value)
        {
            return (value * Percents).ToString(Format, CultureInfo.InvariantCulture) + PercentSign;
        }

        protected override bool TryParse(string text, out float value)
        {
            bool result = base.TryParse(text.Trim().TrimEnd(PercentSign[0]), out value);
            value /= Percents;
            return result;
        }
    }
}
