// Stand-in for Android.App.Activity (Mono.Android): the Perform* methods are what the framework calls as the
// activity goes through its lifecycle; each reports to the application's lifecycle callbacks. The activity is
// its window's first callback and consumes no event itself.
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Accessibility;

namespace Android.App;

public class Activity : Content.Context, Window.ICallback
{
    public Activity(Application application)
    {
        Application = application;
        Window = new Window(this);
    }

    public Application Application { get; }

    public Window Window { get; }

    /// <summary>
    /// Android's performCreate and its siblings also run the activity's own onCreate and so on;
    /// here only the application's callbacks are told.
    /// </summary>
    public void PerformCreate(Bundle? savedInstanceState) => Application.DispatchActivityLifecycle(c => c.OnActivityCreated(this, savedInstanceState));

    public void PerformStart() => Application.DispatchActivityLifecycle(c => c.OnActivityStarted(this));

    public void PerformResume() => Application.DispatchActivityLifecycle(c => c.OnActivityResumed(this));

    public void PerformPause() => Application.DispatchActivityLifecycle(c => c.OnActivityPaused(this));

    public void PerformStop() => Application.DispatchActivityLifecycle(c => c.OnActivityStopped(this));

    public void PerformDestroy() => Application.DispatchActivityLifecycle(c => c.OnActivityDestroyed(this));

    /// <summary>
    /// These return false unpassed; Android's Activity sends key, shortcut and motion events to its
    /// window and own handlers, returning true once consumed.
    /// </summary>
    public virtual bool DispatchGenericMotionEvent(MotionEvent? e) => false;

    public virtual bool DispatchKeyEvent(KeyEvent? e) => false;

    public virtual bool DispatchKeyShortcutEvent(KeyEvent? e) => false;

    public virtual bool DispatchPopulateAccessibilityEvent(AccessibilityEvent? e) => false;

    public virtual bool DispatchTouchEvent(MotionEvent? e) => false;

    public virtual bool DispatchTrackballEvent(MotionEvent? e) => false;

    public virtual void OnActionModeFinished(ActionMode? mode) { }

    public virtual void OnActionModeStarted(ActionMode? mode) { }

    public virtual void OnAttachedToWindow() { }

    public virtual void OnContentChanged() { }

    public virtual bool OnCreatePanelMenu(int featureId, IMenu? menu) => false;

    public virtual View? OnCreatePanelView(int featureId) => null;

    public virtual void OnDetachedFromWindow() { }

    public virtual bool OnMenuItemSelected(int featureId, IMenuItem? item) => false;

    public virtual bool OnMenuOpened(int featureId, IMenu? menu) => false;

    public virtual void OnPanelClosed(int featureId, IMenu? menu) { }

    public virtual bool OnPreparePanel(int featureId, View? view, IMenu? menu) => false;

    public virtual bool OnSearchRequested() => false;

    public virtual bool OnSearchRequested(SearchEvent? searchEvent) => false;

    public virtual void OnWindowAttributesChanged(WindowManagerLayoutParams? attrs) { }

    public virtual void OnWindowFocusChanged(bool hasFocus) { }

    public virtual ActionMode? OnWindowStartingActionMode(ActionMode.ICallback? callback) => null;

    public virtual ActionMode? OnWindowStartingActionMode(ActionMode.ICallback? callback, [GeneratedEnum] ActionModeType type) => null;
}
