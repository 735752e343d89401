// Stand-in for Java.Lang.Ref.WeakReference (Mono.Android): a weak reference that does not keep its target alive.
namespace Java.Lang.Ref;

public class WeakReference : Java.Lang.Object
{
    private readonly System.WeakReference _target;

    public WeakReference(Java.Lang.Object? referent)
    {
        _target = new System.WeakReference(referent);
    }

    public Java.Lang.Object? Get()
    {
        return (Java.Lang.Object?)_target.Target;
    }
}
