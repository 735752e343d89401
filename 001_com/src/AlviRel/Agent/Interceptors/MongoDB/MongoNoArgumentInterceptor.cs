/*
 * Fills in the exit call for a method that takes no arguments. ja receives the method name joined
 * to the q member of the Reflectors.tt object that pa returns for the target, and vq receives two
 * name/value pairs.
 */
using System;
using System.Text;
namespace AlviRel.Agent.Interceptors.MongoDB
{
	internal class MongoNoArgumentInterceptor : gq
	{
		public override string sd()
		{
			return im.j(103470978, 0);
		}
		protected internal override void p(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.hw transaction, object target, string className, string methodName, object[] args, Exception exception, object returnValue, com.alvirel.ee.controller.api.dto.transactionmonitor.cc exitCall)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// Another type makes this cast throw, and a null makes reflector.q throw; this method
			// catches neither.
			Reflectors.tt reflector = (Reflectors.tt)this.pa(target);
			stringBuilder.Append(methodName + com.alvirel.ee.agent.appagent.kernel.controller.bi.w(null, 1031879345, 1, 25) + reflector.q);
			com.alvirel.ee.controller.api.dto.cv[] array = new com.alvirel.ee.controller.api.dto.cv[]
			{
				new com.alvirel.ee.controller.api.dto.cv(com.alvirel.ee.controller.api.dto.transactionmonitor.cc.c, methodName), 
				new com.alvirel.ee.controller.api.dto.cv(com.alvirel.ee.controller.api.dto.transactionmonitor.cc.p, com.alvirel.ee.controller.api.dto.transactionmonitor.cc.m)
			};
			// This clears the shared gq.c flag that the argument interceptors set after a Warn, so
			// their next failure is logged at Warn again.
			gq.c = false;
			exitCall.ja(stringBuilder.ToString());
			exitCall.vq(array);
		}
		public MongoNoArgumentInterceptor()
		{
		}
	}
}
