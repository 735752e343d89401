using System;

namespace com.alvirel.ee.util.csspecific.annotations
{
    /// <summary>
    // Marker annotation for subclasses that provide backend identity to the super class
    // Currently required , as code is setting identity only for these subclasses
    /// </summary>
    internal class BackendIdentityAnnotation : Attribute {
    }
}
