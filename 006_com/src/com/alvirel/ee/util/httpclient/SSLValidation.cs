namespace com.alvirel.ee.util.httpclient
{
    /// <summary>
    /// Whether the controller's certificate is checked: explicitly on or off, or Inherit to take
    /// the setting of the next configuration source.
    /// </summary>
    public enum SSLValidation
    {
        True,
        False,
        Inherit
    }
}
