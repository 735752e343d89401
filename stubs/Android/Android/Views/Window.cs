// Stand-in for Android.Views.Window (Mono.Android): the window hands its input and state events to Callback.
using Android.Runtime;
using Android.Views.Accessibility;

namespace Android.Views;

public class Window : Java.Lang.Object
{
    /// <summary>
    /// Android's Window is abstract, built from a Context, its callback set later; here it is
    /// concrete, takes the callback, and never calls it.
    /// </summary>
    public Window(ICallback? callback)
    {
        Callback = callback;
    }

    public ICallback? Callback { get; set; }

    public interface ICallback
    {
        bool DispatchGenericMotionEvent(MotionEvent? e);
        bool DispatchKeyEvent(KeyEvent? e);
        bool DispatchKeyShortcutEvent(KeyEvent? e);
        bool DispatchPopulateAccessibilityEvent(AccessibilityEvent? e);
        bool DispatchTouchEvent(MotionEvent? e);
        bool DispatchTrackballEvent(MotionEvent? e);
        void OnActionModeFinished(ActionMode? mode);
        void OnActionModeStarted(ActionMode? mode);
        void OnAttachedToWindow();
        void OnContentChanged();
        bool OnCreatePanelMenu(int featureId, IMenu? menu);
        View? OnCreatePanelView(int featureId);
        void OnDetachedFromWindow();
        bool OnMenuItemSelected(int featureId, IMenuItem? item);
        bool OnMenuOpened(int featureId, IMenu? menu);
        void OnPanelClosed(int featureId, IMenu? menu);
        bool OnPreparePanel(int featureId, View? view, IMenu? menu);
        bool OnSearchRequested();
        bool OnSearchRequested(SearchEvent? searchEvent);
        void OnWindowAttributesChanged(WindowManagerLayoutParams? attrs);
        void OnWindowFocusChanged(bool hasFocus);
        ActionMode? OnWindowStartingActionMode(ActionMode.ICallback? callback);
        ActionMode? OnWindowStartingActionMode(ActionMode.ICallback? callback, [GeneratedEnum] ActionModeType type);
    }
}
