// Stand-in for Android.Content.Context (Mono.Android): keeps the component callbacks registered on it.
using System.Collections.Generic;

namespace Android.Content;

public class Context : Java.Lang.Object
{
    protected readonly List<IComponentCallbacks> ComponentCallbacks = new();

    public void RegisterComponentCallbacks(IComponentCallbacks callback)
    {
        lock (ComponentCallbacks)
        {
            ComponentCallbacks.Add(callback);
        }
    }
}
