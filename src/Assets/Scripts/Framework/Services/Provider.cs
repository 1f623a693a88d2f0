namespace Assets.Scripts.Framework.Services
{
    /// <summary>
    /// A service with a life cycle that its owner drives by hand.
    /// </summary>
    public interface Provider
    {
        void Awake();
        void Start();
        void Destroy();
    }
}
