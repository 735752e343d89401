/*
 * Renders lists of component links as metric paths on a CategoryNav, emitting for each link its
 * source component, an optional thread segment, an optional exit call and the target. Both list
 * methods use addToComponentIdToCallerChain for the target. Its result lets addToMetricString stop
 * at the first link whose target starts with "A", while convertToString always walks the whole
 * list.
 */
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public abstract class ComponentLinkHelper
	{
		/// <summary>
		/// Builds into a fresh CategoryNav constructed with null and returns its string form; an
		/// empty list yields that empty nav's representation.
		/// </summary>
		public static string convertToString(IList<ComponentLink> componentLinks)
		{
			CategoryNav callerChain = new CategoryNav(null);
            if (componentLinks.Count != 0)
            {
                foreach (ComponentLink link in componentLinks)
                {
                    callerChain.addMetricLink("Component", link.getFromComponentID());
                    string latestThreadAddId = link.getLatestThreadAddId();
                    if (latestThreadAddId != null)
                    {
                        callerChain.addMetricLink("Th", latestThreadAddId);
                    }
                    TransactionExitPointType? exitPointType = link.getExitPointType();
                    string exitPointSubType = link.getExitPointSubType();
                    if (exitPointType.HasValue)
                    {
                        string exitType;
                        // Generic exit types are labelled by their subtype; all others by the enum
                        // name of the type.
                        if (ExitTypeConfiguration.isGenericExitType(exitPointType, exitPointSubType))
                        {
                            exitType = link.getExitPointSubType();
                        }
                        else
                        {
                            exitType = EnumHelper.getName<TransactionExitPointType>((int)exitPointType.Value, exitPointType);
                        }
                        callerChain.addMetricLink("Exit Call", exitType);
                    }
                    addToComponentIdToCallerChain(callerChain, link);
                }
            }
			return callerChain.getStringRepresentation();
		}
		/// <summary>
		/// Appends to a caller-supplied nav instead of returning a string. It stops after the first
		/// link whose target begins with "A", so any links after that one are left out.
		/// </summary>
		public static void addToMetricString(CategoryNav callerChain, IList<ComponentLink> componentLinks)
        {
            if (componentLinks.Count != 0)
            {
                foreach (ComponentLink link in componentLinks)
                {
                    callerChain.addMetricLink("Component", link.getFromComponentID());
                    string latestThreadAddId = link.getLatestThreadAddId();
                    if (latestThreadAddId != null)
                    {
                        callerChain.addMetricLink("Th", latestThreadAddId);
                    }
                    TransactionExitPointType? exitPointType = link.getExitPointType();
                    string exitPointSubType = link.getExitPointSubType();
                    if (exitPointType.HasValue)
                    {
                        string exitType;
                        if (ExitTypeConfiguration.isGenericExitType(exitPointType, exitPointSubType))
                        {
                            exitType = exitPointSubType;
                        }
                        else
                        {
                            exitType = EnumHelper.getName<TransactionExitPointType>((int)exitPointType.Value, exitPointType);
                        }
                        callerChain.addMetricLink("Exit Call", exitType);
                    }
                    if (addToComponentIdToCallerChain(callerChain, link))
                    {
                        break;
                    }
                }
            }
		}

		/// <summary>
		/// Adds a "To" segment for the link's target and returns true only when that target starts
		/// with "A". In that case the leading "A" is dropped and "App:" is prepended, so "A42"
		/// becomes "App:42". A null nav, link or target adds nothing and returns false.
		/// </summary>
		public static bool addToComponentIdToCallerChain(CategoryNav callerChain, ComponentLink componentLink)
		{
            bool isHttp = false;
            if (callerChain == null || componentLink == null || componentLink.getToComponentID() == null)
            {
                return isHttp;
            }
			string toComponentID = componentLink.getToComponentID();
			if (toComponentID.StartsWith("A"))
			{
				toComponentID = toComponentID.Substring(1);
				callerChain.addMetricLink("To", "App:" + toComponentID);
                isHttp = true;
			}
			else
			{
				callerChain.addMetricLink("To", toComponentID);
			}
            return isHttp;
		}
	}
}
