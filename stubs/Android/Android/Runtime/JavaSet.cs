// Stand-in for Android.Runtime.JavaSet<T> (Mono.Android), a Java set filled from a .NET collection.
using System.Collections.Generic;

namespace Android.Runtime;

public class JavaSet<T> : HashSet<T>
{
    public JavaSet(IEnumerable<T> items) : base(items)
    {
    }
}
