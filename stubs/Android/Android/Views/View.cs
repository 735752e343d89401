// Stand-in for Android.Views.View (Mono.Android), passed through the window callback.
namespace Android.Views;

public class View : Java.Lang.Object
{
}
