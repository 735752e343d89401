/*
 * Fills in the exit call the same way as the one-argument interceptor, but for two arguments. Both
 * arguments become text and are stored in the third and fourth pairs, and both are formatted into
 * the string passed to ja. The shared gq.c flag again keeps repeated failures from logging at Warn
 * each time.
 */
using System;
using System.Text;
namespace AlviRel.Agent.Interceptors.MongoDB
{
	internal class MongoTwoArgumentInterceptor : gq
	{
		public override string sd()
		{
			return im.j(103471070, 2);
		}
		protected internal override void p(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.hw transaction, object target, string className, string methodName, object[] args, Exception exception, object returnValue, com.alvirel.ee.controller.api.dto.transactionmonitor.cc exitCall)
		{
			StringBuilder stringBuilder = new StringBuilder();
			Reflectors.tt reflector = (Reflectors.tt)this.pa(target);
			stringBuilder.Append(methodName + com.alvirel.ee.agent.appagent.kernel.controller.bi.w(null, 1031879352, 8, 24) + reflector.q);
			com.alvirel.ee.controller.api.dto.cv[] array = new com.alvirel.ee.controller.api.dto.cv[]
			{
				new com.alvirel.ee.controller.api.dto.cv(com.alvirel.ee.controller.api.dto.transactionmonitor.cc.c, methodName), 
				new com.alvirel.ee.controller.api.dto.cv(com.alvirel.ee.controller.api.dto.transactionmonitor.cc.p, com.alvirel.ee.controller.api.dto.transactionmonitor.cc.m), 
				new com.alvirel.ee.controller.api.dto.cv(im.j(103470665, 7), ic.r(1004335581, 8)), 
				new com.alvirel.ee.controller.api.dto.cv(id.ll(682679051, 4), ic.r(1004335581, 8))
			};
			try
			{
				// Both arguments are read before either pair changes. An args array of length 1
				// throws at args[1] and leaves both pairs and the builder unchanged. For example,
				// {"x", null} stores "x" and "".
				object obj = args[0];
				string text = (obj != null) ? obj.ToString() : string.Empty;
				object obj2 = args[1];
				string text2 = (obj2 != null) ? obj2.ToString() : string.Empty;
				array[2].vy(text);
				array[3].vy(text2);
				stringBuilder.AppendFormat(com.alvirel.ee.agent.appagent.kernel.controller.bi.w(null, 1031879288, 2, 15), text, text2);
				// A success clears the flag, so a later failure is logged at Warn once more.
				gq.c = false;
			}
			catch (Exception ex)
			{
				// The first failure in a run logs at Warn and sets the flag. Later failures are
				// traced only when trace is enabled and are otherwise dropped.
				if (!gq.c)
				{
					gq.l.Warn(com.alvirel.ee.agent.configuration.identity.@or.s(5, 1235657398, '\u001B') + ex);
					gq.c = true;
				}
				else if (gq.l.IsTraceEnabled)
				{
					gq.l.Trace(com.alvirel.ee.agent.configuration.identity.@or.s(2, 1235657393, '\u00D3') + ex);
				}
			}
			exitCall.ja(stringBuilder.ToString());
			exitCall.vq(array);
		}
		public MongoTwoArgumentInterceptor()
		{
		}
	}
}
