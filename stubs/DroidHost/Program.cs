// Stand-in for an Android app and the framework around it (Android is not in this repository): it starts the
// mobile agent with Agent.Init(activity, bundle), drives one activity through its lifecycle, a touch and a
// configuration change on the Android stand-in, and prints the calls the agent's binding got.
using System;
using AlviRel.Agent.Droid.Binding;
using AlviRel.Droid;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace DroidHost;

internal static class Program
{
    private static int Main()
    {
        var application = new Application();
        var activity = new Activity(application);
        Agent.Init(activity, new Bundle());

        activity.PerformCreate(null);
        activity.PerformStart();
        activity.PerformResume();
        activity.Window.Callback!.DispatchTouchEvent(new MotionEvent());
        activity.PerformPause();
        activity.PerformStop();
        activity.PerformDestroy();
        application.OnConfigurationChanged(new Configuration());

        foreach (var call in InstrumentationCallbacks.Calls)
        {
            Console.WriteLine(call.Callback + "(" + call.Activity?.GetType().Name + ")");
        }
        return 0;
    }
}
