/*
 * Pairs a business transaction id with its caller chain of component links and gives the pair
 * value equality, hashing and a readable string.
 */
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
public class RegisteredBTInfo
{
    internal readonly long btId;
    internal readonly IList<ComponentLink> callerChain;

    public RegisteredBTInfo(long btId, IList<ComponentLink> callerChain)
    {
        this.btId = btId;
        this.callerChain = callerChain;
    }

    /// <summary>
    /// Deep copy that copies each link and drops null entries, so a source with nulls gives a
    /// shorter chain that may not equal the source; a null chain stays null.
    /// </summary>
    public RegisteredBTInfo(RegisteredBTInfo registeredBTInfo)
    {
        IList<ComponentLink> callerChainCopy = null;
        if (registeredBTInfo.callerChain != null)
        {
            callerChainCopy = new List<ComponentLink>();
            foreach (ComponentLink callerComponentLink in registeredBTInfo.callerChain)
            {
                if (callerComponentLink != null)
                {
                    callerChainCopy.Add(new ComponentLink(callerComponentLink));
                }
            }
        }
        this.btId = registeredBTInfo.btId;
        this.callerChain = callerChainCopy;
    }

    public virtual long getBtId()
    {
        return btId;
    }

    /// <summary>
    /// Returns the stored list itself, so changes by the caller also change this object's chain and
    /// its hash.
    /// </summary>
    public virtual IList<ComponentLink> getCallerChain()
    {
        return callerChain;
    }

    public override bool Equals(object o)
    {
        if (this == o) return true;
        // Exact type match is required, so a subclass instance never equals a base instance.
        if (o == null || GetType() != o.GetType()) return false;

        RegisteredBTInfo that = (RegisteredBTInfo)o;

        if (btId != that.btId) return false;
        if (callerChain != null ? !com.alvirel.ee.util.collections.EqualsUtil.safeCompareCollections(callerChain, that.callerChain) : that.callerChain != null) return false;

        return true;
    }

    public override int GetHashCode()
    {
        // Folds the 64-bit id into an int by XORing its high and low halves; for btId 0x100000002
        // the result is 3, and with a null chain the final hash is 93.
        int result = (int)(btId ^ ((long)((ulong)btId >> 32)));
        result = 31 * result + (callerChain != null ? com.alvirel.ee.util.collections.CollectionHelper.getJavaAlgorithmCollectionHashCode(callerChain) : 0);
        return result;
    }

    public override string ToString()
    {
        return "RegisteredBTInfo{" + "btId=" + btId + ", callerChain=" + buildCallerChainString() + '}';
    }

    private string buildCallerChainString()
    {
        if (callerChain == null)
        {
            // A null chain yields null, which string concatenation prints as nothing.
            return null;
        }
        StringBuilder chainString = new StringBuilder();
        if (callerChain.Count > 0)
        {
            foreach (ComponentLink callerLink in callerChain)
            {
                // Every link, including the last, is followed by "::", so the string ends with the
                // separator; an empty chain gives "".
                chainString.Append(callerLink).Append("::");
            }
        }
        return chainString.ToString();
    }
}

}
