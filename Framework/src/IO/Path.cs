namespace Framework.IO
{
	public class Path
	{
		/// <summary>
		/// Replaces each character that a file name may not hold with '_'.
		/// </summary>
		public static string FixFileName(string name)
		{
			foreach (char c in System.IO.Path.GetInvalidFileNameChars())
				name = name.Replace(c, '_');
			return name;
		}
	}
}
