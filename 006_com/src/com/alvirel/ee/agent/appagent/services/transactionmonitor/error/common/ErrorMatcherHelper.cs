/*
 * Provides a routine that prunes names nested under the entry before them, and a hash over stack
 * frames that combines the per-frame hashes in order, so equal frame sequences give equal results.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.expression.eval;
using com.alvirel.ee.controller;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    public class ErrorMatcherHelper
    {
 
        ///<summary>Removes every entry that starts with the entry before it followed by the separator.
        ///</summary>
        ///<param name="names">A list of names</param>
        internal static void removeNestedEntries(List<string> names)
        {
            // Matches are collected first and removed after the loop, because removing from a List
            // while enumerating it throws InvalidOperationException.
            List<string> toRemove = new List<string>();
            string previous = null;
            IEnumerator<System.String> enumerator = names.GetEnumerator();
            while (enumerator.MoveNext()) {
                System.String current = enumerator.Current;
                if (previous != null) {
                    // Each entry is tested only against the entry directly before it, even if that
                    // entry is itself removed. For A, A+sep+x, A+sep+x+sep+y, both later entries
                    // go, so the list should be ordered with parents first.
                    if (((System.String)current).StartsWith(previous + AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(5, 1185808162, 7, typeof(com.alvirel.ee.util.collections.poolable.ok<,>)))) {
                        toRemove.Add((System.String)current);
                    }
                }
                // A null entry makes previous null, so the entry after it is not tested.
                previous = current as String;
            }
            foreach (System.String name in toRemove) {
                // Remove deletes the first equal item, so if the same string occurs twice, the
                // earlier copy is the one removed.
                names.Remove(name);
            }
        }
        
        internal sealed class StreamHolder {
            internal System.IO.Stream stream;
            internal StreamHolder() { }
        }
        internal sealed class ParameterHolder { internal NameValuePair[] pairs; internal ParameterHolder() { } }
    }

    public class StackTraceHelperLanguageSpecific
    {
        /// <summary>
        /// A null array gives 0 and an empty array gives 1. Otherwise each frame folds in as hash =
        /// 31*hash + frameHash, so two frames give 961 + 31*h1 + h2. int arithmetic wraps on
        /// overflow in the default unchecked context.
        /// </summary>
        internal static int getHashCode(AlviRel.Utils.Wrappers.bm[] frames)
        {
            int hash = 0;
            if (frames != null) {            
                hash = 1;
                for (int index = 0; index < frames.Length; index++) {
                    hash = 31 * hash + getFrameHashCode(frames[index]);
                }                
            }
            return hash;
        }
            
            /// <summary>
            /// A null frame gives 0. Otherwise the hashes of mc and mv are combined, then mo's hash
            /// (or 0 when mo is null), and finally mf's value is added as-is, each step multiplying
            /// by 31 first.
            /// </summary>
            private static int getFrameHashCode(AlviRel.Utils.Wrappers.bm frame)
            {
                int hash = 0;
                if (frame == null) {
                    return 0;
                }

                hash = 31 * frame.mc().GetHashCode() + frame.mv().GetHashCode();
                
                hash = 31 * hash + (frame.mo() == null ? 0 : frame.mo().GetHashCode());
                hash = 31 * hash + frame.mf();

                return hash;
            }
        
        /// <summary>
        /// Pairs a numeric id with a name.
        /// </summary>
        internal sealed class IdNamePair {
            internal long id;
            internal string name;
            internal IdNamePair() { }
        }
    }
}
