// Stand-in for Android.OS.Bundle (Mono.Android), the saved state handed to an activity.
namespace Android.OS;

public class Bundle : Java.Lang.Object
{
}
