// Stand-in for InstrumentationCallbacks of the AlviRel Android agent's Java binding. The native agent is not
// here: each call it would receive is kept in Calls, in order, with the activity it names.
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace AlviRel.Agent.Droid.Binding;

public static class InstrumentationCallbacks
{
    private static readonly List<(string Callback, Activity? Activity)> calls = new();

    /// <summary>The activity configuration changes are reported against.</summary>
    public static Java.Lang.Ref.WeakReference? CurrentActivity { get; set; }

    public static IList<(string Callback, Activity? Activity)> Calls
    {
        get
        {
            lock (calls)
            {
                return calls.ToArray();
            }
        }
    }

    public static void Clear()
    {
        lock (calls)
        {
            calls.Clear();
        }
    }

    public static void OnCreateCalled(Activity activity, Bundle? savedInstanceState) => Record(nameof(OnCreateCalled), activity);

    public static void OnStartCalled(Activity activity) => Record(nameof(OnStartCalled), activity);

    public static void OnResumeCalled(Activity activity) => Record(nameof(OnResumeCalled), activity);

    public static void OnPauseCalled(Activity activity) => Record(nameof(OnPauseCalled), activity);

    public static void OnStopCalled(Activity activity) => Record(nameof(OnStopCalled), activity);

    public static void OnDestroyCalled(Activity activity) => Record(nameof(OnDestroyCalled), activity);

    public static void OnConfigurationChangedCalled(Activity activity, Configuration newConfig) => Record(nameof(OnConfigurationChangedCalled), activity);

    public static void DispatchTouchEventCalled(Activity activity, MotionEvent? e) => Record(nameof(DispatchTouchEventCalled), activity);

    private static void Record(string callback, Activity? activity)
    {
        lock (calls)
        {
            calls.Add((callback, activity));
        }
    }
}
