/*
 * Exception type that derives from NotImplementedException and declares no members of its own.
 */
using System;

namespace com.alvirel.javax.xml.parsers
{
    internal class ParserConfigurationException : NotImplementedException
    {
    }
}
