/*
 * Pairs a display name with any object, and ToString returns that name for list display.
 */
namespace Ixledor.ui
{
	public class ListDataWrapper
	{
		public string name;

		public object data;

		public ListDataWrapper()
		{
		}

		public override string ToString()
		{
			return this.name;
		}
	}
}
