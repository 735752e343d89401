/*
 * Exposes one static lookup that turns a target and its frames into stack elements; as written, it
 * never produces any elements.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util.cache;
using com.alvirel.util.org.apache.log4j;
using System.Collections;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
	public class ClassIdentifier
	{
		/// <summary>
		/// Neither argument is read, and a new empty list is built on each call. Callers may add to
		/// the result without affecting other callers.
		/// </summary>
		internal static System.Collections.Generic.ICollection<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.StackElement> getStackElements(AlviRel.Utils.Wrappers.bg target, AlviRel.Utils.Wrappers.bm[] frames)
		{
      return new List<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.StackElement>();
		}
	}
}
