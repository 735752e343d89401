/*
 * Declares an internal class with no members of its own.
 */
namespace com.alvirel.ui.codegen.annotations
{
	internal class TSCodeGen
	{
	}

}
