// Stand-in for Android.Content.IComponentCallbacks (Mono.Android).
using Android.Content.Res;

namespace Android.Content;

public interface IComponentCallbacks
{
    void OnConfigurationChanged(Configuration newConfig);

    void OnLowMemory();
}
