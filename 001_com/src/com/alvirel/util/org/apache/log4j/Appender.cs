namespace com.alvirel.util.org.apache.log4j
{
    //This is a c# placeholder so generics still work
    class Appender
    {
    }
}
