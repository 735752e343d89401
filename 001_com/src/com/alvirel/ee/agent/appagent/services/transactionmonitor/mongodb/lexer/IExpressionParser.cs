/*
 * Declares a resettable parser of a query string that returns nothing.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer {
	public interface IExpressionParser {
		void parse(String queryString);

		void reset();
	}
}
