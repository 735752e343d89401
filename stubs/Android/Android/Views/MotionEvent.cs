// Stand-in for Android.Views.MotionEvent (Mono.Android), passed through the window callback.
namespace Android.Views;

public class MotionEvent : Java.Lang.Object
{
}
