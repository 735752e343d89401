/*
 * Hooks the agent into an Android app's lifecycle: Init registers listeners on the Application
 * that forward activity lifecycle events and configuration changes to InstrumentationCallbacks.
 * The activity-based Init also stores the activity as a weak reference, which the configuration
 * listener reads back. While an activity is resumed, its window callback is wrapped by
 * WindowCallback, which reports touch events and delegates everything to the previous callback. On
 * pause the previous callback is restored when the wrapper is still the outermost one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using AlviRel.Agent.Droid.Binding;
using Java.Lang.Ref;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Android.App;
using Android.Content.Res;
using Android.Views;

namespace AlviRel.Droid
{
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class Agent
    {
        /// <summary>
        /// Each call registers a new pair of listeners on the application; nothing here unregisters
        /// them.
        /// </summary>
        public static void Init(Application application)
        {
            var activityLifecycleListener = new ActivityLifecycleListener();
            var componentCallbackslistener = new ComponentCallbacksListener();
            
            application.RegisterActivityLifecycleCallbacks(activityLifecycleListener);
            application.RegisterComponentCallbacks(componentCallbackslistener);
        }

        public static void Init(Activity activity, Android.OS.Bundle bundle)
        {
            // Stored as a Java weak reference so this field does not keep the activity alive;
            // ComponentCallbacksListener reads it back on configuration changes.
            InstrumentationCallbacks.CurrentActivity = new Java.Lang.Ref.WeakReference(activity);
            Init(activity.Application);
        }

        private class ComponentCallbacksListener : Java.Lang.Object, IComponentCallbacks {

            public void OnConfigurationChanged(Configuration newConfig)
            {
                try
                {
                    // After the activity is collected, Get returns null, and the cast passes that
                    // null on to the handler as the activity.
                    InstrumentationCallbacks.OnConfigurationChangedCalled((Activity)InstrumentationCallbacks.CurrentActivity.Get(), newConfig);
                }
                catch(Exception e)
                {
                    // Any exception is logged with its message only and is not rethrown, so the
                    // configuration change continues without it.
                    Com.Alvirel.Eumagent.Runtime.Logging.ADLog.LogWarning("ComponentCallbacksListener.OnConfigurationChanged Exception - " + e.Message);
                }
            }

            /// <summary>
            /// Low-memory notifications are received but ignored.
            /// </summary>
            public void OnLowMemory() {}
        }

        /// <summary>
        /// Forwards activity lifecycle events to InstrumentationCallbacks and, around resume and
        /// pause, installs or removes the touch-reporting window callback.
        /// </summary>
        private class ActivityLifecycleListener : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
            {
                InstrumentationCallbacks.OnCreateCalled(activity, savedInstanceState);
            }

            public void OnActivityDestroyed(Activity activity)
            {
                InstrumentationCallbacks.OnDestroyCalled(activity);
            }

            public void OnActivityPaused(Activity activity)
            {
                // Only unwraps when this agent's wrapper is the window's outermost callback;
                // restoring ExistingCallback gives the window back the callback it had before
                // OnActivityResumed installed the wrapper.
                if (activity.Window.Callback is WindowCallback originalCallback)
                {
                    activity.Window.Callback = originalCallback.ExistingCallback;
                }

                InstrumentationCallbacks.OnPauseCalled(activity);
            }

            public void OnActivityResumed(Activity activity)
            {
                // The type check keeps repeated resumes from stacking wrappers: a window whose
                // outermost callback is already a WindowCallback is left as it is.
                if (!(activity.Window.Callback is WindowCallback))
                {
                    activity.Window.Callback = new WindowCallback(activity.Window.Callback, new WeakReference<Activity>(activity));
                }
                
                InstrumentationCallbacks.OnResumeCalled(activity);
            }

            /// <summary>
            /// Saved-state events are received but not forwarded.
            /// </summary>
            public void OnActivitySaveInstanceState(Activity activity, Bundle? outState)
            {
            }

            public void OnActivityStarted(Activity activity)
            {
                InstrumentationCallbacks.OnStartCalled(activity);
            }

            public void OnActivityStopped(Activity activity)
            {
                InstrumentationCallbacks.OnStopCalled(activity);
            }
        }

        /// <summary>
        /// Decorator over the window's previous callback: every member delegates unchanged to
        /// ExistingCallback, and DispatchTouchEvent also reports the touch first.
        /// </summary>
        private class WindowCallback : Java.Lang.Object, Window.ICallback
        {
            /// <summary>
            /// Weak so the wrapper installed on the window does not by itself keep the activity
            /// alive.
            /// </summary>
            private readonly WeakReference<Activity> _activity;
            /// <summary>
            /// Read by OnActivityPaused to put the previous callback back on the window.
            /// </summary>
            public Window.ICallback ExistingCallback { get; set; }

            public WindowCallback(Window.ICallback existingCallback, WeakReference<Activity> activity)
            {
                ExistingCallback = existingCallback;
                _activity = activity;
            }

            public bool DispatchGenericMotionEvent(MotionEvent? e)
            {
                return ExistingCallback.DispatchGenericMotionEvent(e);
            }

            public bool DispatchKeyEvent(KeyEvent? e)
            {
                return ExistingCallback.DispatchKeyEvent(e);
            }

            public bool DispatchKeyShortcutEvent(KeyEvent? e)
            {
                return ExistingCallback.DispatchKeyShortcutEvent(e);
            }

            public bool DispatchPopulateAccessibilityEvent(Android.Views.Accessibility.AccessibilityEvent? e)
            {
                return ExistingCallback.DispatchPopulateAccessibilityEvent(e);
            }

            public bool DispatchTouchEvent(MotionEvent? e)
            {
                // If the activity has been collected, the touch is not reported, but it is still
                // dispatched below, so input handling goes on without the agent.
                if (_activity.TryGetTarget(out var activity))
                {
                    InstrumentationCallbacks.DispatchTouchEventCalled(activity, e);    
                }
                
                // The previous callback's return value decides whether the touch counts as
                // handled; the wrapper never consumes a touch itself.
                return ExistingCallback.DispatchTouchEvent(e);
            }

            public bool DispatchTrackballEvent(MotionEvent? e)
            {
                return ExistingCallback.DispatchTrackballEvent(e);
            }

            public void OnActionModeFinished(ActionMode? mode)
            {
                ExistingCallback.OnActionModeFinished(mode);
            }

            public void OnActionModeStarted(ActionMode? mode)
            {
                ExistingCallback.OnActionModeStarted(mode);
            }

            public void OnAttachedToWindow()
            {
                ExistingCallback.OnAttachedToWindow();
            }

            public void OnContentChanged()
            {
                ExistingCallback.OnContentChanged();
            }

            public bool OnCreatePanelMenu(int featureId, IMenu? menu)
            {
                return ExistingCallback.OnCreatePanelMenu(featureId, menu);
            }

            public View? OnCreatePanelView(int featureId)
            {
                return ExistingCallback.OnCreatePanelView(featureId);
            }

            public void OnDetachedFromWindow()
            {
                ExistingCallback.OnDetachedFromWindow();
            }

            public bool OnMenuItemSelected(int featureId, IMenuItem? item)
            {
                return ExistingCallback.OnMenuItemSelected(featureId, item);
            }

            public bool OnMenuOpened(int featureId, IMenu? menu)
            {
                return ExistingCallback.OnMenuOpened(featureId, menu);
            }

            public void OnPanelClosed(int featureId, IMenu? menu)
            {
                ExistingCallback.OnPanelClosed(featureId, menu);
            }

            public bool OnPreparePanel(int featureId, View? view, IMenu? menu)
            {
                return ExistingCallback.OnPreparePanel(featureId, view, menu);
            }

            public bool OnSearchRequested()
            {
                return ExistingCallback.OnSearchRequested();
            }

            public bool OnSearchRequested(SearchEvent? searchEvent)
            {
                return ExistingCallback.OnSearchRequested(searchEvent);
            }

            public void OnWindowAttributesChanged(WindowManagerLayoutParams? attrs)
            {
                ExistingCallback.OnWindowAttributesChanged(attrs);
            }

            public void OnWindowFocusChanged(bool hasFocus)
            {
                ExistingCallback.OnWindowFocusChanged(hasFocus);
            }

            public ActionMode? OnWindowStartingActionMode(ActionMode.ICallback? callback)
            {
                return ExistingCallback.OnWindowStartingActionMode(callback);
            }

            public ActionMode? OnWindowStartingActionMode(ActionMode.ICallback? callback, [GeneratedEnum] ActionModeType type)
            {
                return ExistingCallback.OnWindowStartingActionMode(callback, type);
            }
        }
    }
}
