namespace com.alvirel.ee.agent.util.exception
{
    /// <summary>
    /// The detail object a WCF FaultException&lt;T&gt; carries, read through a reflector bound to
    /// the exception's runtime type.
    /// </summary>
    public interface IFaultException
    {
        object Detail { get; }
    }
}
