// Stand-in for Android.Views.ActionMode (Mono.Android), passed through the window callback.
namespace Android.Views;

public abstract class ActionMode : Java.Lang.Object
{
    public interface ICallback
    {
    }
}
