namespace efx
{
    /// <summary>
    /// An effect run by the EfxManager: onEffect once per frame while enabled, onDestoryed once
    /// after it is disabled.
    /// </summary>
    public abstract class IGameEfx
    {
        private bool enable;

        public abstract void onEffect();

        public abstract void onDestoryed();

        public bool isEnable()
        {
            return enable;
        }

        public void setEnable(bool enable)
        {
            this.enable = enable;
        }
    }
}
