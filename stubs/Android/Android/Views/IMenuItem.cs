// Stand-in for Android.Views.IMenuItem (Mono.Android), passed through the window callback.
namespace Android.Views;

public interface IMenuItem
{
}
