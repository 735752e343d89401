/*
 * Decides whether an intercepted method call matches a POJO transaction rule and, when a name is
 * needed, builds it from the rule's split settings. matchPayLoad reads the method environment from
 * a BasicMatchPointPayload. Calls on an object are checked first by class, using the rule's match
 * class type, and then by method name. Static calls are checked by the class name string and the
 * method name only. getNameForMatchingPayload joins the values POJOTransactionIdentifier extracts
 * for each split setting and appends them to the definition name. It returns null when nothing is
 * extracted or when the joined value is excluded.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util.dtobootimpl;
using com.alvirel.ee.util.dtoconvert;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.transaction
{
    public class POJORuntimeMatcher : IMatchPointRuleMatcher, IMatchPointNameResolver
    {
        /// <summary>
        /// Separates split values from each other and separates the joined value from the
        /// definition name.
        /// </summary>
        public const string SUFFIX_SEPARATOR = ".";

        /// <summary>
        /// Returns MATCH or NO_MATCH, never null. Both casts below assume a POJOMatchRule and a
        /// BasicMatchPointPayload; any other type throws InvalidCastException.
        /// </summary>
        public virtual TransactionMatchType? matchPayLoad(IMatchPointPayload payLoad, IMatchPointRule matchRuleParam, string definitionName,
            bool isExcludeRule)
        {
            POJOMatchRule matchRule = (POJOMatchRule)matchRuleParam;

            MethodExecutionEnvironment methodEnv = ((BasicMatchPointPayload)payLoad).getMethodEnv();

            // Slashes in the class pattern become dots, so a pattern such as com/acme/Orders is
            // compared in the dotted form com.acme.Orders.
            StringMatch classMatch = new StringMatch(matchRule.getClassMatch().getMatchType(), matchRule.getClassMatch().getMatchPattern().Replace('/', '.'));
            bool isMatch;
            // With an invoked object, the runtime type lets the rule test interfaces, base classes
            // and annotations. A static call has no object, so only the class name string can be
            // compared.
            if (methodEnv.getInvokedObject() != null)
            {
                logDebugMatchPayload(matchRule, methodEnv);

                System.Type cls = methodEnv.getInvokedObject().GetType();
                String actualClassName = methodEnv.getClassName();
                String methodName = methodEnv.getMethodName();

                isMatch = matchMethod(cls, actualClassName, methodName, matchRule, classMatch);
            }
            else
            {
                logger.Debug($"matching static method for class name [{methodEnv.getClassName()}] method name [{methodEnv.getMethodName()}]");
                String actualClassName = methodEnv.getClassName();
                String methodName = methodEnv.getMethodName();
                isMatch = matchStaticMethod(actualClassName, methodName, matchRule, classMatch);
            }

            return isMatch ? TransactionMatchType.MATCH : TransactionMatchType.NO_MATCH;
        }

        private void logDebugMatchPayload(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchRule matchRule,
            MethodExecutionEnvironment methodEnv)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"matching payload [{matchRule.getClassMatch().getMatchType()}-{matchRule.getClassMatch().getMatchPattern().Replace('/', '.')}");
                logger.Debug($"matching with [{methodEnv.getInvokedObject().GetType()}-method name {methodEnv.getMethodName()}");

            }
        }

        /// <summary>
        /// The class must match first. Then the first method pattern that accepts the method name
        /// makes it a match, and an empty method pattern list never matches.
        /// </summary>
        public virtual bool matchMethod(System.Type cls, String actualClassName, String methodName, com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchRule matchRule, StringMatch classMatch)
        {
            if (matchesClass(cls, actualClassName, matchRule, classMatch))
            {
                foreach (StringMatch methodMatch in matchRule.getMethodMatch())
                {
                    if (methodMatch.matchString(methodName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For MATCHES_CLASS, either the reflected full name of the runtime type or the class name
        /// recorded for the call may match. The other three types test the runtime type's
        /// interfaces, base classes or direct annotations against the pattern in its converted boot
        /// form. A null or unlisted match type gives false.
        /// </summary>
        private bool matchesClass(System.Type cls, String actualClassName, com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchRule matchRule, StringMatch classMatch)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"matching class [{ReflectionUtilityCommon.getName(cls)}] match class type [{matchRule.getMatchClassType()}]");
            }
            POJOMatchType? matchType = matchRule.getMatchClassType();
            StringMatchBoot converted = StringMatchConverter.convertToStringMatchBoot(classMatch);
            switch (matchType)
            {
                case POJOMatchType.MATCHES_CLASS:
                    if (classMatch.matchString(ReflectionUtilityCommon.getName(cls)) || classMatch.matchString(actualClassName))
                    {
                        return true;
                    }
                    break;
                case POJOMatchType.IMPLEMENTS_INTERFACE:
                    if (AgentReflectionUtility.implementsInterface(cls, converted))
                    {
                        return true;
                    }
                    break;
                case POJOMatchType.INHERITS_FROM_CLASS:
                    if (AgentReflectionUtility.extendsFromClass(cls, converted))
                    {
                        return true;
                    }
                    break;
                case POJOMatchType.HAS_CLASS_ANNOTATION:
                    if (AgentReflectionUtility.hasDirectAnnotation(cls, converted))
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// The match class type is not consulted here. Only the class name string and the method
        /// patterns are tested, in the same class-then-method order as matchMethod.
        /// </summary>
        private bool matchStaticMethod(String className, String methodName, com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchRule matchRule, StringMatch classMatch)
        {
            if (classMatch.matchString(className))
            {
                foreach (StringMatch methodMatch in matchRule.getMethodMatch())
                {
                    if (methodMatch.matchString(methodName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Split settings are processed in array order, and each yields at most one value. For
        /// example, with definition name Checkout and settings yielding "Order", an empty string
        /// and "42", the result is "Checkout.Order.42". Null split settings give null.
        /// </summary>
        public virtual string getNameForMatchingPayload(IMatchPointPayload payLoad, IMatchPointRule matchRule, string definitionName, com.alvirel.ee.util.csspecific.mutable.ADBoolean shouldDeferIdentification)
        {
            MethodExecutionEnvironment methodEnv = ((BasicMatchPointPayload)payLoad).getMethodEnv();
            com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchRule pojoMatchRule = (com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchRule)matchRule;
            SplitConfig[] splitConfig = pojoMatchRule.getSplitConfig();

            if (splitConfig != null)
            {
                String identifiedName;
                System.Text.StringBuilder token = new System.Text.StringBuilder();
                for (int i = 0; i < splitConfig.Length; i++)
                {
                    SplitConfig config = splitConfig[i];
                    // Settings with operation type 0 are skipped and contribute nothing.
                    if (!(config.getSplitOperationType() == 0))
                    {
                        String identifier = POJOTransactionIdentifier.getNameForMatchingPayload(methodEnv, config.getSplitOperationType(), config.getSplitOperation(), definitionName);
                        // Only non-empty identifiers are kept, and the separator is added only
                        // when a value is already present, so no leading or doubled dots appear.
                        if (StringOperations.isNotEmpty(identifier))
                        {
                            if (token.Length > 0)
                            {
                                token.Append(SUFFIX_SEPARATOR);
                            }
                            token.Append(identifier);
                        }
                    }
                }

                identifiedName = token.ToString();
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Identified Name from POJO Splitter {identifiedName}");
                }
                if (!StringOperations.isEmpty(identifiedName))
                {
                    // A joined name that matches the rule's excludes pattern yields null, just as
                    // an empty join does.
                    if (pojoMatchRule.getExcludes() != null && pojoMatchRule.getExcludes().matchString(identifiedName))
                    {
                        return null;
                    }
                    // The definition name always comes first, followed by the separator and the
                    // joined split values.
                    return new System.Text.StringBuilder(definitionName).Append(SUFFIX_SEPARATOR).Append(identifiedName).ToString();
                }
            }
            return null;
        }

        private static readonly ILogger logger = new LazyLogger("com.alvirel.POJORuntimeMatcher");
    }
}
