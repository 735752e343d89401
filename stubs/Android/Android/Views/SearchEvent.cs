// Stand-in for Android.Views.SearchEvent (Mono.Android), passed through the window callback.
namespace Android.Views;

public class SearchEvent : Java.Lang.Object
{
}
