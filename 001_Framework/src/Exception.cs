namespace Framework
{
	public class Exception : System.Exception
	{
		public Exception(string format, params object[] args) : base(string.Format(format, args))
		{
		}
	}
}
