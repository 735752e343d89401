// Stand-in for Android.App.Application (Mono.Android): holds the registered activity-lifecycle and component
// callbacks and calls each of them as the framework would (activities report their lifecycle here, the
// framework reports configuration changes through OnConfigurationChanged).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;

namespace Android.App;

public class Application : Context
{
    private readonly List<IActivityLifecycleCallbacks> _lifecycleCallbacks = new();

    public Application()
    {
        Context = this;
    }

    /// <summary>The application context: the application created last.</summary>
    public static Context? Context { get; private set; }

    public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
    {
        lock (_lifecycleCallbacks)
        {
            _lifecycleCallbacks.Add(callback);
        }
    }

    public virtual void OnConfigurationChanged(Configuration newConfig)
    {
        IComponentCallbacks[] callbacks;
        lock (ComponentCallbacks)
        {
            callbacks = ComponentCallbacks.ToArray();
        }
        foreach (var callback in callbacks)
        {
            callback.OnConfigurationChanged(newConfig);
        }
    }

    internal void DispatchActivityLifecycle(Action<IActivityLifecycleCallbacks> call)
    {
        IActivityLifecycleCallbacks[] callbacks;
        lock (_lifecycleCallbacks)
        {
            callbacks = _lifecycleCallbacks.ToArray();
        }
        foreach (var callback in callbacks)
        {
            call(callback);
        }
    }

    public interface IActivityLifecycleCallbacks
    {
        void OnActivityCreated(Activity activity, Bundle? savedInstanceState);

        void OnActivityDestroyed(Activity activity);

        void OnActivityPaused(Activity activity);

        void OnActivityResumed(Activity activity);

        void OnActivitySaveInstanceState(Activity activity, Bundle? outState);

        void OnActivityStarted(Activity activity);

        void OnActivityStopped(Activity activity);
    }
}
