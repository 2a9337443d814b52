/*
 * Reads an XML file and turns every REQUEST element under the root, at any depth, into a
 * RequestData of COMMAND text, THREADS count and DURATION, kept in file order.
 */
using System.Collections;
using System.Xml;

namespace MgRequesterTester
{
	internal class InputXML
	{
		private readonly ArrayList _requests;

		internal InputXML(string xmlFileName)
		{
			var xmlDoc = new XmlDocument();
			xmlDoc.Load(xmlFileName);
			var requestElList = xmlDoc.DocumentElement.GetElementsByTagName("REQUEST");

			_requests = new ArrayList();
			foreach (XmlElement requestEl in requestElList)
			{
				// A missing child element throws NullReferenceException, and a THREADS value
				// outside 0 to 65535 throws OverflowException.
				var requestData = new RequestData { Command = requestEl.SelectSingleNode("COMMAND").InnerText
                    , ThreadsCount = ushort.Parse(requestEl.SelectSingleNode("THREADS").InnerText)
                    , Duration = uint.Parse(requestEl.SelectSingleNode("DURATION").InnerText)};
				_requests.Add(requestData);
			}
		}

		internal ArrayList GetRequestsList()
		{
			return _requests;
		}

		internal struct RequestData
		{
			internal string Command { get; set; }
			internal ushort ThreadsCount { get; set; }
			internal uint Duration { get; set; }		// In seconds
		}
	}
}
