// Stand-in for Android.Views.IMenu (Mono.Android), passed through the window callback.
namespace Android.Views;

public interface IMenu
{
}
