// Stand-in for Java.Lang.Object (Mono.Android), the base of every Java-backed object.
namespace Java.Lang;

public class Object
{
}
