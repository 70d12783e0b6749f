namespace ZenraVel.ImageProcess
{
    // The image mask key of the face-card deck or back card last chosen.
    public class ImagesCrop
    {
        public static string SecretKey { get; set; } = "";
    }
}
