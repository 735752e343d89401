/*
 * Masks literals in a Mongo query by running a new MongoParser over it into a new
 * MaskLiteralsEmitter and returning the emitter's text. A null query is logged and returned as
 * null.
 */
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer
{
    public class MongoMasker
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.mongo.MongoMasker");

        public MongoMasker()
        {
        }

        public virtual string generalizeQueryText(string query, int maxNumberLength)
        {
            Emitter emitter = new MaskLiteralsEmitter();
            IExpressionParser parser = new MongoParser(emitter, maxNumberLength);
            if (query == null)
            {
                logger.Debug("Query string is null");
            }
            else
            {
                try
                {
                    parser.parse(query);
                }
                catch (ExpressionParserException epe)
                {
                    logger.Debug($"Error in parsing query. {epe.Message}");
                }
                // This also runs after a parse failure, so whatever was emitted before the error
                // is returned in place of the query.
                query = emitter.ToString();
            }
            return query;
        }
    }
}
