namespace com.alvirel.ee.util.logging
{
    internal interface Logger : vr
    {
    }
}
