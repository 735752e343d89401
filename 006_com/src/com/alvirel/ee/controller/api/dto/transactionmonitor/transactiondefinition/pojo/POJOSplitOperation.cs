/*
 * Named integer codes 0 to 9 for split operation types; NONE is 0, the default value of the int
 * splitOperationType fields in POJOMatchRule and SplitConfig.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo
{

	internal class POJOSplitOperation
	{

		public const int NONE = 0;
		public const int PARAM = 1;
		public const int INSTANCE = 2;
		public const int CLASS_NAME = 3;
		public const int SIMPLE_CLASS_NAME = 4;
		public const int THREAD_ID = 5;
		public const int THREAD_NAME = 6;
		public const int METHOD_NAME = 7;
		public const int SIMPLE_CLASS_NAME_METHOD_NAME = 8;
		public const int CLASS_NAME_METHOD_NAME = 9;
	}

}
