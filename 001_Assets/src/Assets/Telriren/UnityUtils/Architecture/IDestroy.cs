namespace Assets.Telriren.UnityUtils.Architecture
{
    // An object that destroys itself its own way rather than by a plain Destroy of its GameObject.
    public interface IDestroy
    {
        void Destroy();
    }
}
