/*
 * Bundles a transaction snapshot's CallGraph and CallerStack with three fields describing a
 * compressed form: a flag, the compressed bytes and the original length. The compression fields
 * are marked NonSerialized, so default serialization carries only the call graph and caller stack.
 * Nothing here computes the compression fields; callers set them through the setters. ToString
 * reports only the compressed byte count.
 */
using System;

using AlviRel.Utils.Wrappers; //J2CS_HELPER

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    public class TransactionSnapshotData : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;

        /// <summary>tree structure of
        /// <code>CallElement</code>
        /// s
        /// </summary>
        private CallGraph callGraph;

        private CallerStack callerStack;

        /// <summary>custom serialization</summary>

        [NonSerialized]
        private bool compressed;

        /// <summary>
        /// Holds the compressed payload as signed bytes; null means no compressed data, which
        /// ToString reports as size 0.
        /// </summary>
        [NonSerialized]
        private sbyte[]? compressedData;

        /// <summary>
        /// Stored exactly as given; nothing in this class checks it against compressedData.
        /// </summary>
        [NonSerialized]
        private int originalLength;

        public override string ToString()
        {
            // For example, a 512-byte array yields "SnapshotData[compressedDataSize : 512]".
            var compressedDataSize = compressedData == null ? 0 : compressedData.Length;
            return "SnapshotData[compressedDataSize : " + compressedDataSize.ToString() + "]";
        }

        public virtual void setCallGraph(CallGraph callGraph)
        {
            this.callGraph = callGraph;
        }

        public virtual CallGraph getCallGraph()
        {
            return this.callGraph;
        }

        public virtual void setCallerStack(CallerStack callerStack)
        {
            this.callerStack = callerStack;
        }

        public virtual CallerStack getCallerStack()
        {
            return this.callerStack;
        }

        public virtual bool isCompressed()
        {
            return this.compressed;
        }

        public virtual void setCompressed(bool compressedIn)
        {
            this.compressed = compressedIn;
        }

        public virtual sbyte[]? getCompressedData()
        {
            return this.compressedData;
        }

        public virtual void setCompressedData(sbyte[]? compressedData)
        {
            this.compressedData = compressedData;
        }

        public virtual int getOriginalLength()
        {
            return this.originalLength;
        }

        public virtual void setOriginalLength(int originalLength)
        {
            this.originalLength = originalLength;
        }
    }
}
