namespace Assets.Telriren.UnityTools.Util
{
    // A one-shot switch: SetOn raises it, Use reports it and lowers it again.
    public class Flag
    {
        public bool IsOn { get; private set; }

        public Flag(bool isOn = false)
        {
            IsOn = isOn;
        }

        public void SetOn()
        {
            IsOn = true;
        }

        public bool Use()
        {
            bool wasOn = IsOn;
            IsOn = false;
            return wasOn;
        }
    }
}
