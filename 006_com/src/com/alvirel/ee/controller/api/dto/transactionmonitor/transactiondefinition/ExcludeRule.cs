/*
 * Pairs a name with a match point rule as a persistent object. It is built either empty, for later
 * setters, or with both values at once.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class ExcludeRule : APersistentObject
    {


        private const long serialVersionUID = -3124848627398897071L;

        private string name;

        private IMatchPointRule matchPointRule;


        public virtual string getName()
        {
            return this.name;
        }


        public virtual void setName(string name)
        {
            this.name = name;
        }


        public virtual IMatchPointRule getMatchPointRule()
        {
            return this.matchPointRule;
        }


        public virtual void setMatchPointRule(IMatchPointRule matchPointRule)
        {
            this.matchPointRule = matchPointRule;
        }


        /// <summary>
        /// Stores both arguments exactly as given, with no checks.
        /// </summary>
        public ExcludeRule(string name, IMatchPointRule matchPointRule)
        {
            this.name = name;
            this.matchPointRule = matchPointRule;
        }


        public ExcludeRule()
        {
        }
    }
}
