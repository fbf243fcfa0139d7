namespace Assets.Brabedex.Scripts.Bindings.Commands
{
    public interface IPropertyChangeCommand
    {
        void SetNewValue(object newValue);
    }
}
