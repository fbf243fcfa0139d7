/*
 * Records one property change: the name and initial value stay fixed, while the new value can be
 * replaced later through SetNewValue.
 */
namespace Assets.Brabedex.Scripts.Properties
{
    public class PropertyChangeData
    {
        public readonly string PropertyName;

        public readonly object InitialValue;

        public object NewValue { get; private set; }

        public PropertyChangeData(string propertyName, object initialValue, object newValue)
        {
            PropertyName = propertyName;
            InitialValue = initialValue;
            NewValue = newValue;
        }

        public void SetNewValue(object value)
        {
            NewValue = value;
        }
    }
}
