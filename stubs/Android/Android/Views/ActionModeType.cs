// Stand-in for Android.Views.ActionModeType (Mono.Android).
namespace Android.Views;

public enum ActionModeType
{
    Primary = 0,
    Floating = 1
}
