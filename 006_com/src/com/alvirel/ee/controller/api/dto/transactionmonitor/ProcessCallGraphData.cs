/*
 * Wraps one process call graph for serialization in one of two forms: the graph object itself, or
 * a byte array plus an int length. The three fields that describe the form are marked
 * NonSerialized, so default serialization skips them, and the private writeObject and readObject
 * methods handle them by hand. Both methods must use the same order: the compressed flag first,
 * then either the bytes and length or the graph. The setters do not check that the fields agree
 * with the flag, and writeObject follows the flag as it is set.
 */
using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    /// <summary>
    /// DTO carrying either a call graph or its compressed bytes together with
    /// the original length. <c>compressed</c> tells which of the two is written.
    /// </summary>
    public class ProcessCallGraphData : RalbevelSerializable, Serializable
    {
        private const long serialVersionUID = 1L;

        private ProcessCallGraph callGraph;

        /// <summary>
        /// Picks the stream layout; when true, callGraph is left out of the stream even if it has
        /// been set.
        /// </summary>
        [NonSerialized]
        private bool compressed;

        [NonSerialized]
        private byte[] compressedData;

        [NonSerialized]
        private int originalLength;

        public virtual ProcessCallGraph getCallGraph()
        {
            return callGraph;
        }

        public virtual void setCallGraph(ProcessCallGraph callGraph)
        {
            this.callGraph = callGraph;
        }

        public virtual bool isCompressed()
        {
            return compressed;
        }

        public virtual void setCompressed(bool compressed)
        {
            this.compressed = compressed;
        }

        public virtual byte[] getCompressedData()
        {
            return compressedData;
        }

        public virtual void setCompressedData(byte[] compressedData)
        {
            this.compressedData = compressedData;
        }

        public virtual int getOriginalLength()
        {
            return originalLength;
        }

        public virtual void setOriginalLength(int originalLength)
        {
            this.originalLength = originalLength;
        }

        private void writeObject(ObjectOutputStream oos)
        {
            oos.writeObject(compressed);
            if (compressed)
            {
                oos.writeObject(compressedData);
                oos.writeObject(originalLength);
            }
            else
            {
                oos.writeObject(callGraph);
            }
        }

        private void readObject(ObjectInputStream ois)
        {
            // The flag is read back through its string form, so a boxed true becomes "True" and
            // parses back to true.
            compressed = Convert.ToBoolean(Convert.ToString(ois.readObject()));
            if (compressed)
            {
                compressedData = (byte[])ois.readObject();
                originalLength = Convert.ToInt32(Convert.ToString(ois.readObject()));
            }
            else
            {
                // Only this branch assigns callGraph; after a compressed read it keeps whatever
                // the object already held, which is null on a fresh instance.
                callGraph = (ProcessCallGraph)ois.readObject();
            }
        }
    }
}
