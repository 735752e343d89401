/*
 * Builds a tree of ExceptionCauseMap nodes from colon-separated exception class name strings and
 * their message patterns, and tests thrown exceptions against that tree and a pattern list. Each
 * update call adds its pattern to ignoreMsgPatternList. Unless the name string passes the wildcard
 * check, update then walks or extends the tree from rootCauseMap and marks the last node reached
 * as an end node carrying that pattern. messageAndCauseMatchFoundInException tests the root node,
 * then hands off to indeedExists, which moves down the tree as it finds matching classes in the
 * InnerException chain. Every pattern in the tree is tested against the message of the exception
 * passed in at the top.
 */
using System;
using System.Collections.Generic;

using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.reflect;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    /// <summary> 
    ///  Represents an "Ignore" exception configuration - this configuration knows how to match exceptions to 
    ///  ignore. 
    /// </summary>
    public class IgnoreExceptionConfig
    {
        /// <summary>
        /// Through the ox.o checks below, this value switches the config to ignore-everything mode:
        /// update returns true, messageAndCauseMatchFoundInException returns true, and
        /// patternMatchFoundInMessage stops after the outermost exception.
        /// </summary>
        public static readonly string ALL_EXCEPTIONS_WILDCARD = "*";

        /// <summary>
        /// Separates class names within one entry; IgnoreExceptionsConfiguration also uses the text
        /// before the first one as the map key.
        /// </summary>
        public static readonly string COLON_DELIMITER = ":";

        /// <summary>
        /// Holds only the name string from the latest update call, since each call overwrites it;
        /// the wildcard checks read this value.
        /// </summary>
        private string ignoreClassName;

        /// <summary>
        /// Collects the pattern from every update call, nulls included; patternMatchFoundInMessage
        /// skips the null entries.
        /// </summary>
        private List<StringMatch> ignoreMsgPatternList;

        internal bool patternSpecified = false;

        /// <summary>
        /// Once true it stays true, because update ORs the new check with the old value.
        /// </summary>
        internal bool hasMultipleEntries = false;

        /// <summary>
        /// Root of the cause tree; children are keyed by class name, and nodes marked by setEnd are
        /// where a path ends.
        /// </summary>
        private ExceptionCauseMap rootCauseMap;

        public IgnoreExceptionConfig()
        {
            rootCauseMap = new ExceptionCauseMap();
            ignoreMsgPatternList = new List<StringMatch>();
        }

        public virtual bool update(string exceptionClassNames, StringMatch matchingPatternInMessage)
        {
            ignoreClassName = exceptionClassNames;
            ignoreMsgPatternList.Add(matchingPatternInMessage);

            // Wildcard entries return before the tree is touched, so patternSpecified and
            // hasMultipleEntries keep their earlier values.
            if (com.alvirel.ee.util.stringop.ox.o(ignoreClassName, IgnoreExceptionConfig.ALL_EXCEPTIONS_WILDCARD))
            {
                return true;
            }

            var colonTokenizer = com.alvirel.ee.util.stringop.ox.d(exceptionClassNames, IgnoreExceptionConfig.COLON_DELIMITER);

            this.patternSpecified = matchingPatternInMessage != null &&
                    !StringMatch.isEmptyPattern(matchingPatternInMessage.getMatchPattern());
            this.hasMultipleEntries = colonTokenizer.xc() > 1 || this.hasMultipleEntries;

            ExceptionCauseMap currMap = rootCauseMap;
            // The result of this first call is discarded, so only the results of later xh calls
            // become tree levels.
            colonTokenizer.xh();

            while (colonTokenizer.xj())
            {
                string nextExceptionClass = colonTokenizer.xh();

                // Reuses an existing node, so entries that share leading class names share a path
                // in the tree.
                if (!currMap.containsKey(nextExceptionClass))
                {
                    currMap.put(nextExceptionClass, new ExceptionCauseMap());
                }

                currMap = currMap.get(nextExceptionClass);
            }

            // With no loop iteration the root itself becomes the end node, which
            // messageAndCauseMatchFoundInException tests before walking causes; a later update
            // that reaches the same node replaces its pattern.
            currMap.setEnd(matchingPatternInMessage);
            return false;
        }

        /// <summary>
        /// Checks whether any configured message pattern matches the message of the given exception or, unless
        /// all exceptions are ignored, of one of its causes.
        /// </summary>
        public virtual bool patternMatchFoundInMessage(Exception t)
        {
            while (t != null)
            {
                string message = t.Message;

                foreach (StringMatch c in ignoreMsgPatternList)
                {
                    if (c != null && c.matchString(message))
                    {
                        return true;
                    }
                }

                // This check comes after the pattern loop, so the outermost exception is still
                // tested in wildcard mode.
                if (com.alvirel.ee.util.stringop.ox.o(ignoreClassName, IgnoreExceptionConfig.ALL_EXCEPTIONS_WILDCARD))
                {
                    return false;
                }

                t = t.InnerException;
            }

            return false;
        }

        //
        // Sometimes the exception cause-chain can be long and hence, this design to recurse into 
        // causes if available and match the message presence. 
        //
        public virtual bool messageAndCauseMatchFoundInException(Exception t)
        {
            // Wildcard mode ignores every exception without looking at its message or causes.
            if (com.alvirel.ee.util.stringop.ox.o(ignoreClassName, IgnoreExceptionConfig.ALL_EXCEPTIONS_WILDCARD))
            {
                return true;
            }

            // Only this top-level message is tested, even against patterns stored at deeper nodes.
            string exceptionMsg = t.Message;
            ExceptionCauseMap currMap = rootCauseMap;

            // The root is an end node only when an update call had no loop iterations; a null
            // pattern there never matches.
            if (currMap.isEnd() && currMap.getMatchingPatternInMessage() != null &&
                    currMap.getMatchingPatternInMessage().matchString(exceptionMsg))
            {
                return true;
            }

            return this.indeedExists(t, currMap, exceptionMsg);
        }

        /// <summary>
        /// Walks every InnerException below t; a cause whose ho.cc name is a child key of causeMap
        /// moves the search one level down the tree. The child is tested as an end node against
        /// msgText, and if that fails, the search recurses from that cause with the child map.
        /// Because the loop keeps walking after a miss, unmatched exceptions may sit between
        /// matched ones: with a path X then Y, the chain t→X→Z→Y matches. Returns false once the
        /// chain runs out.
        /// </summary>
        private bool indeedExists(Exception t, ExceptionCauseMap causeMap, string msgText)
        {
            Exception cause = t.InnerException;
            
            while (cause != null)
            {
                var exceptionClass = com.alvirel.ee.util.reflect.ho.cc(cause.GetType());

                if (causeMap.containsKey(exceptionClass))
                {
                    ExceptionCauseMap nextCauseMap = causeMap.get(exceptionClass);

                    // Needs both the end flag and a non-null pattern, so an end node set without a
                    // pattern never counts as a match here.
                    if (nextCauseMap.isEnd() && nextCauseMap.getMatchingPatternInMessage() != null &&
                            nextCauseMap.getMatchingPatternInMessage().matchString(msgText))
                    {
                        return true;
                    }

                    bool foundInCauseChain = this.indeedExists(cause, nextCauseMap, msgText);

                    if (foundInCauseChain)
                    {
                        return true;
                    }
                }

                cause = cause.InnerException;
            }

            return false;
        }
    }
}
