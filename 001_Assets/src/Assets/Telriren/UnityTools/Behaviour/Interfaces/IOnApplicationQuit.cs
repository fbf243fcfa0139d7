namespace Assets.Telriren.UnityTools.Behaviour.Interfaces
{
    // A behaviour that handles the engine's OnApplicationQuit message.
    public interface IOnApplicationQuit
    {
        void OnApplicationQuit();
    }
}
