namespace com.alvirel.ee.util.version
{
    /// <summary>
    /// Obfuscated name of ControllerVersion.
    /// </summary>
    public class ou : ControllerVersion
    {
        public ou(string controllerVersion, string controllerSize) : base(controllerVersion, controllerSize)
        {
        }
    }
}
