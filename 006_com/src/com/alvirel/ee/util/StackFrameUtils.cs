namespace com.alvirel.ee.util
{
    using System.Diagnostics;

public static class StackFrameUtils
{
		
	/// <summary>
	///  <para>Get class name from <see cref="StackFrame"/>.</para>
	/// </summary>
	/// <param name="stackFrame"><see cref="StackFrame"/>.</param>
	/// <returns> Class name </returns>
	public static string getClassName(StackFrame stackFrame)
	{
		// Empty string when the method has no declaring type, as with some dynamic methods.
		string className = string.Empty;
		if (stackFrame.GetMethod().DeclaringType != null)
		{
			className = stackFrame.GetMethod().DeclaringType.FullName; 
		}
		return className;
	}

	internal sealed class Entry
	{
		internal long id;
		internal string name;
	}
}
}
