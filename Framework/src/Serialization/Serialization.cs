/*
 * Static helpers that write an object graph to a file and read it back, using either
 * BinaryFormatter or SoapFormatter. Serialization goes to memory first and only then creates the
 * file. An exception from the formatter therefore leaves any existing file untouched.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;

namespace Framework.Serialization
{
	public class Serialization
	{
		public static void Serialize(object o, string fileName)
		{
			Serialize(o,fileName,new BinaryFormatter());
		}
		public static object DeSerialize(string fileName)
		{
			return DeSerialize(fileName,new BinaryFormatter());
		}
		public static void SoapSerialize(object o, string fileName)
		{
			Serialize(o,fileName,new SoapFormatter());
		}
		public static object SoapDeSerialize(string fileName)
		{
			return DeSerialize(fileName,new SoapFormatter());
		}
		static void Serialize(object o,string fileName,IFormatter formatter)
		{
			using (MemoryStream ms = new MemoryStream())
				{
					formatter.Serialize(ms, o);
					// FileMode.Create overwrites an existing file.
					using (Stream s = new FileStream(fileName, FileMode.Create))
					{
						ms.WriteTo(s);
					}
				}
		}

		static object DeSerialize(string fileName,IFormatter formatter)
		{
			object o;
			// FileMode.Open requires the file to exist and throws otherwise.
			using (Stream s = new FileStream(fileName, FileMode.Open))
			{
				o= formatter.Deserialize(s);
			}
			return o;
		}
	}
}
