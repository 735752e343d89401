// Stand-in for Android.Content.Res.Configuration (Mono.Android), the device configuration passed on a change.
namespace Android.Content.Res;

public class Configuration : Java.Lang.Object
{
}
