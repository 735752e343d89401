/*
 * Presents an array in reverse order without copying it, mapping index 0 to the last element. For
 * [a, b, c], _get(0) returns c and _get(2) returns a.
 */
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	public sealed class ReverseArray<T>
	{
	  private readonly T[] array;
	  private readonly int size;

	  public ReverseArray(T[] arr)
	  {
		array = arr;
		size = arr.Length;
	  }

	  public T _get(int index)
	  {
		return array[size - 1 - index];
	  }

	  public int _size()
	  {
		return size;
	  }

	  public override string ToString()
	  {
		return "ReverseArray:" + CollectionHelper.arrayToString(array);
	  }
	}

}
