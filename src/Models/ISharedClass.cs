namespace ZenraVel.Models
{
    // The platform's screen services.
    public interface ISharedClass
    {
        void SetOrientationLandscape();
    }
}
