// Stand-in for Android.Views.KeyEvent (Mono.Android), passed through the window callback.
namespace Android.Views;

public class KeyEvent : Java.Lang.Object
{
}
