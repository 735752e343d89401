// Stand-in for Android.Views.Accessibility.AccessibilityEvent (Mono.Android), passed through the window callback.
namespace Android.Views.Accessibility;

public class AccessibilityEvent : Java.Lang.Object
{
}
