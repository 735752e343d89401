/*
 * Gives a reversed view of an array without copying it: the length is fixed at construction and
 * index i reads element size-1-i, so index 0 reads the last element.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	public sealed class ReverseArray<T>
	{

		private readonly T[] array;
		private readonly int size;

		public ReverseArray(T[] arr)
		{
			this.array = arr;
			this.size = arr.Length;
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
			return AlviRel.Coordinator.CoordinatorService.uf.d(0, 1880730949, null) + com.alvirel.ee.util.collections.vx.xr(array);
		}

	}

}
