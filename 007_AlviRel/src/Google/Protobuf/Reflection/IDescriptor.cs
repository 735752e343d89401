using System;

namespace Google.Protobuf.Reflection {

    /// <summary>
    /// Interface implemented by all descriptor types.
    /// </summary>
    public interface IDescriptor {
        /// <summary>
        /// Gets the unqualified name of the entity being described. Somewhat confusingly,
        /// if you have a message My.Package.Message, this would return Message. It is not
        /// intended to be used in building strings to display to users or debug (other than
        /// in the toString implementation itself).
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Gets the fully qualified name of the entity being described, e.g
        /// My.Package.Message.Nested.
        /// </summary>
        String FullName { get; }

        /// <summary>
        /// Gets the file which the entity being described was defined in. For message and enum types,
        /// this is equal to the containing type, if any.
        /// </summary>
        FileDescriptor File { get; }
    }
}
