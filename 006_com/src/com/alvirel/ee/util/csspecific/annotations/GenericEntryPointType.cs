using System;

namespace com.alvirel.ee.util.csspecific.annotations
{
   /// <summary>
   /// One instance per field; subclasses do not inherit it.
   /// </summary>
   [AttributeUsage(AttributeTargets.Field, AllowMultiple = false,Inherited = false)]
   internal class GenericEntryPointType : Attribute
   {
//This annotation must be updated EVERY time there is a new entry point type
//It is only used in the BCI XML, so does not need to be perfect to function, it just constrains possibilities for enduser.BCI description writers. 
      public Boolean isLegacyType = false;
      /// <summary>
      /// Free-form text with no format checked in this attribute.
      /// </summary>
      public String agentTypes;
      public String supportedVersion;
      public Boolean isAutoDiscoveryEnabled = true;
   }

   }
