/*
 * Declares a resettable lexer sink that emits characters or tokens, each returning an int.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer {
	public interface Emitter {
		void reset();

		int emit(char character);

		int emit(Token token);
	}
}
