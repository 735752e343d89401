/*
 * Immutable pair of an argument's position and its value, both set once by the constructor.
 */
namespace AlviRel.Agent
{
	public class Argument
	{
		public Argument(int pos, object value)
		{
			this.mPosition = pos;
			this.mValue = value;
		}

		public int Position
		{
			get
			{
				return mPosition;
			}
		}

		private int mPosition;

		public object Value
		{
			get
			{
				return mValue;
			}
		}

		private object mValue;
	}
}
