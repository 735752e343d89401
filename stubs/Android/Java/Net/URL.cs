// Stand-in for Java.Net.URL (Mono.Android): an absolute URL; a malformed one is refused.
namespace Java.Net;

public class URL : Java.Lang.Object
{
    private readonly System.Uri _uri;

    public URL(string spec)
    {
        _uri = new System.Uri(spec, System.UriKind.Absolute);
    }

    public override string ToString()
    {
        return _uri.AbsoluteUri;
    }
}
