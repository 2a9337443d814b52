/*
 * Declares an internal class with only an empty constructor.
 */
using Framework.Printing;


namespace Framework.Printing
{
	class HeightBoundPrinter
	{
		public HeightBoundPrinter()
		{
		}
	}
}
