/*
 * Drives the activity lifecycle, configuration changes and touch dispatch after Agent.Init
 * registrations, then reads what InstrumentationCallbacks recorded. Its static state is reset
 * before each test. Registering through an activity and through its application forwards each
 * event twice, while registering the same application twice still reports a touch only once.
 * Touches are reported only between resume and pause, and a configuration change with no current
 * activity is dropped.
 */
using System.Linq;
using AlviRel.Agent.Droid.Binding;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Xunit;

namespace AlviRel.Droid.Tests
{
    // InstrumentationCallbacks is static: the tests of this class run one after another.
    public class AgentTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so recorded calls and the current activity left by
        /// an earlier test are dropped here.
        /// </summary>
        public AgentTests()
        {
            InstrumentationCallbacks.Clear();
            InstrumentationCallbacks.CurrentActivity = null;
        }

        [Fact]
        public void LifecycleAndConfigurationEventsAreForwardedOncePerRegistration()
        {
            var application = new Application();
            var activity = new Activity(application);
            // Registering through the activity and through the application makes every event
            // arrive twice.
            Agent.Init(activity, new Bundle());
            Agent.Init(application);

            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
            application.OnConfigurationChanged(new Configuration());

            var calls = InstrumentationCallbacks.Calls;
            // The application's configuration change is attributed to the activity as well, which
            // is still current after its destroy.
            Assert.All(calls, c => Assert.Same(activity, c.Activity));
            Assert.Equal(
                new[] { "OnCreateCalled", "OnStartCalled", "OnResumeCalled", "OnPauseCalled", "OnStopCalled", "OnDestroyCalled", "OnConfigurationChangedCalled" }
                    .SelectMany(c => new[] { c, c }),
                calls.Select(c => c.Callback));
        }

        [Fact]
        public void TouchesAreReportedOnceBetweenResumeAndPause()
        {
            var application = new Application();
            var activity = new TouchConsumingActivity(application);
            Agent.Init(application);
            Agent.Init(application);
            var touch = new MotionEvent();

            activity.PerformResume();
            // The wrapping callback must return the activity's own true result.
            Assert.True(activity.Window.Callback!.DispatchTouchEvent(touch));
            activity.PerformPause();
            // After pause, this touch must not be reported.
            activity.Window.Callback!.DispatchTouchEvent(touch);

            // After pause, the window callback is the activity itself again.
            Assert.Same(activity, activity.Window.Callback);
            Assert.Single(InstrumentationCallbacks.Calls, c => c.Callback == "DispatchTouchEventCalled");
        }

        [Fact]
        public void ConfigurationChangeWithoutCurrentActivityIsNotForwardedAndDoesNotThrow()
        {
            var application = new Application();
            Agent.Init(application);

            application.OnConfigurationChanged(new Configuration());

            Assert.Empty(InstrumentationCallbacks.Calls);
        }

        private class TouchConsumingActivity : Activity
        {
            public TouchConsumingActivity(Application application) : base(application)
            {
            }

            public override bool DispatchTouchEvent(MotionEvent? e) => true;
        }
    }
}
