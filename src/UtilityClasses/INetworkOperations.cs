namespace ZenraVel.UtilityClasses
{
    // The platform's services the cashier asks for through DependencyService.
    public interface INetworkOperations
    {
        void PlaySound();
    }
}
