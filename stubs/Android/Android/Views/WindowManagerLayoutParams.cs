// Stand-in for Android.Views.WindowManagerLayoutParams (Mono.Android), passed through the window callback.
namespace Android.Views;

public class WindowManagerLayoutParams : Java.Lang.Object
{
}
