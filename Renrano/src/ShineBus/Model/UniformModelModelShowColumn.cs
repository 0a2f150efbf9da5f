/*
 * Pairs a name with a value; both start as empty strings.
 */
namespace ShineBus.Model
{
	public class UniformModelModelShowColumn
	{
		public string Value = "";
		public string Name = "";

    }
}
