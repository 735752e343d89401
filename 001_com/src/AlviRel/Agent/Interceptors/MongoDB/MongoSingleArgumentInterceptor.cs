/*
 * Fills in the exit call for a one-argument method: the string passed to ja holds the method name
 * and reflector.q, and a third pair receives the argument's text. Failures while reading the
 * argument are caught, so ja and vq are still called. The shared gq.c flag limits Warn logging to
 * the first failure in a run.
 */
using System;
using System.Text;
namespace AlviRel.Agent.Interceptors.MongoDB
{
	internal class MongoSingleArgumentInterceptor : gq
	{
		public override string sd()
		{
			return im.j(103471537, 1);
		}
		protected internal override void p(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.hw transaction, object target, string className, string methodName, object[] args, Exception exception, object returnValue, com.alvirel.ee.controller.api.dto.transactionmonitor.cc exitCall)
		{
			StringBuilder stringBuilder = new StringBuilder();
			Reflectors.tt reflector = (Reflectors.tt)this.pa(target);
			stringBuilder.Append(methodName + com.alvirel.ee.agent.appagent.kernel.controller.bi.w(null, 1031879351, 7, 5) + reflector.q);
			com.alvirel.ee.controller.api.dto.cv[] array = new com.alvirel.ee.controller.api.dto.cv[]
			{
				new com.alvirel.ee.controller.api.dto.cv(com.alvirel.ee.controller.api.dto.transactionmonitor.cc.c, methodName), 
				new com.alvirel.ee.controller.api.dto.cv(com.alvirel.ee.controller.api.dto.transactionmonitor.cc.p, com.alvirel.ee.controller.api.dto.transactionmonitor.cc.m), 
				new com.alvirel.ee.controller.api.dto.cv(im.j(103470662, 8), ic.r(1004335569, 4))
			};
			try
			{
				// An empty args array throws here, and the catch leaves the builder with only its
				// prefix and array[2] with its initial value. A null argument becomes string.Empty
				// and does not fail.
				object obj = args[0];
				string text = (obj != null) ? obj.ToString() : string.Empty;
				array[2].vy(text);
				stringBuilder.AppendFormat(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.yy.x(1288798678, 7L, 8), text);
				// A success resets the flag, so the next failure after a good call is logged at
				// Warn again.
				gq.c = false;
			}
			catch (Exception ex)
			{
				// The first failure since the last reset logs at Warn and sets the flag. Later
				// failures go to Trace only when trace is enabled and are otherwise dropped.
				if (!gq.c)
				{
					gq.l.Warn(com.alvirel.ee.agent.configuration.identity.@or.s(7, 1235657396, '\u00DC') + ex);
					gq.c = true;
				}
				else if (gq.l.IsTraceEnabled)
				{
					gq.l.Trace(com.alvirel.ee.agent.configuration.identity.@or.s(3, 1235657392, '\u009F') + ex);
				}
			}
			exitCall.ja(stringBuilder.ToString());
			exitCall.vq(array);
		}
		public MongoSingleArgumentInterceptor()
		{
		}
	}
}
