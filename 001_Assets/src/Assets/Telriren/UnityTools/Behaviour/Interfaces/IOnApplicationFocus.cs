namespace Assets.Telriren.UnityTools.Behaviour.Interfaces
{
    // A behaviour that handles the engine's OnApplicationFocus message.
    public interface IOnApplicationFocus
    {
        void OnApplicationFocus(bool hasFocus);
    }
}
