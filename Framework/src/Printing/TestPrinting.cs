/*
 * NUnit checks of PagePrinterClass paging, using commands of height 1 so page heights count lines.
 * test1PrintData prints three data lines, forces a page, then prints four more. Each check then
 * reads back page and line indexes. The header and footer commands print a plain command back into
 * the printer. The last check drives PrinterBridgeToPrintDocument through a PrintDocument subclass
 * that raises the print events itself.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using NUnit.Framework;

namespace Framework.Printing
{
	[TestFixture]
	public class TestPrinting
	{
		#region PrintDataProviders

		private class test1PrintData:PrintDataProvider
		{


			#region PrintDataProvider Members

			public void Print(Printer p)
			{
				AutoPrint(p,"I","Love","Mira");
				p.NewPage();
				AutoPrint(p,"Yes","very","very","much");
			}

			#endregion
		}
		#endregion

		private static void AutoPrint(Printer p,params string[] strings)
		{
			foreach (string a in strings)
			{
				p.PrintData(CreatePrintCommand(a));
			}
		}

		private class testPrintCommand:PrintCommand
		{
			string _name;
			public testPrintCommand(string name)
			{
				_name=name;
			}

			public override string ToString()
			{
				return this._name;
			}

			#region PrintCommand Members

			public float Height
			{
				get
				{
					return 1;
				}
			}

			#endregion
		}


		private static PrintCommand CreatePrintCommand(string name)
		{
			return new testPrintCommand(name);
		}

		private static PrintingCommand CreatePrintingCommand(Printer p ,string name)
		{
			return new testPrintingCommand(name,p);
		}

		/// <summary>
		/// The command prints into the printer it was constructed with, not the argument, so it
		/// must be built with the printer it is added to.
		/// </summary>
		private class testPrintingCommand:PrintingCommand
		{
			private Printer _printer;
			private string _name;
			public testPrintingCommand(string name,Printer p)
			{
				_printer=p;
				_name=name;
			}

			#region PrintingCommand Members

			public float HeightRequiredForPrinting
			{
				get
				{
					return 1;
				}
			}

			public void Print(Printer printer)
			{
				_printer.Print(CreatePrintCommand(_name));
			}

			#endregion
		}

		[Test]
		public void Test1()
		{
			// With no page height set, only the explicit NewPage breaks, giving two pages.
			PagePrinterClass p=new PagePrinterClass();
			new test1PrintData().Print(p);
			Assert.AreEqual("I",p.GetPrintCommandString(0,0));
			Assert.AreEqual("Love",p.GetPrintCommandString(0,1));
			Assert.AreEqual("Mira",p.GetPrintCommandString(0,2));
			Assert.AreEqual("Yes",p.GetPrintCommandString(1,0));
			Assert.AreEqual("very",p.GetPrintCommandString(1,1));
		}

		[Test]
		public void Test2()
		{
			PagePrinterClass p=new PagePrinterClass();
			// The second page fills with "Yes", "very", "very" (0+1+2=3). "much" would need
			// 3+1=4>3, so it starts page three.
			p.SetPageHeight(3);
			new test1PrintData().Print(p);
			Assert.AreEqual("I",p.GetPrintCommandString(0,0));
			Assert.AreEqual("Love",p.GetPrintCommandString(0,1));
			Assert.AreEqual("Mira",p.GetPrintCommandString(0,2));
			Assert.AreEqual("Yes",p.GetPrintCommandString(1,0));
			Assert.AreEqual("very",p.GetPrintCommandString(1,1));
			Assert.AreEqual("much",p.GetPrintCommandString(2,0));
		}
		[Test]
		public void TestPageHeader()
		{
			PagePrinterClass p=new PagePrinterClass();
			p.SetPageHeight(4);
			p.AddPageHeaderCommand(CreatePrintingCommand(p,"page header"));
			new test1PrintData().Print(p); 
			Assert.AreEqual("page header",p.GetPrintCommandString(0,0));
			Assert.AreEqual("I",p.GetPrintCommandString(0,1));
			Assert.AreEqual("Love",p.GetPrintCommandString(0,2));
			Assert.AreEqual("Mira",p.GetPrintCommandString(0,3));
			Assert.AreEqual("page header",p.GetPrintCommandString(1,0));
			Assert.AreEqual("Yes",p.GetPrintCommandString(1,1));
			Assert.AreEqual("very",p.GetPrintCommandString(1,2));
			Assert.AreEqual("page header",p.GetPrintCommandString(2,0));
			Assert.AreEqual("much",p.GetPrintCommandString(2,1));
		}
		[Test]
		public void TestDataPrinter()
		{
			PagePrinterClass p=new PagePrinterClass();
			// Page two holds the page header, data header, "Yes", "very", "very" and then the data
			// footer at index 5. "much" would need 1+5+1=7>6.
			p.SetPageHeight(6);
			p.AddPageHeaderCommand(CreatePrintingCommand(p,"page header"));
			p.AddDataHeaderCommand(CreatePrintingCommand(p,"data header"));
			p.AddDataFooterCommand(CreatePrintingCommand(p,"data footer"));
			new test1PrintData().Print(p); 
			Assert.AreEqual("page header",p.GetPrintCommandString(0,0));
			Assert.AreEqual("data header",p.GetPrintCommandString(0,1));
			Assert.AreEqual("I",p.GetPrintCommandString(0,2));
			Assert.AreEqual("Love",p.GetPrintCommandString(0,3));
			Assert.AreEqual("Mira",p.GetPrintCommandString(0,4));
			Assert.AreEqual("data footer",p.GetPrintCommandString(0,5));

			Assert.AreEqual("page header",p.GetPrintCommandString(1,0));
			Assert.AreEqual("data header",p.GetPrintCommandString(1,1));
			Assert.AreEqual("Yes",p.GetPrintCommandString(1,2));
			Assert.AreEqual("very",p.GetPrintCommandString(1,3));
			Assert.AreEqual("data footer",p.GetPrintCommandString(1,5));

			Assert.AreEqual("page header",p.GetPrintCommandString(2,0));
			Assert.AreEqual("data header",p.GetPrintCommandString(2,1));
			Assert.AreEqual("much",p.GetPrintCommandString(2,2));
			Assert.AreEqual("data footer",p.GetPrintCommandString(2,3));
		}
		[Test]
		public void TestNewDataPage()
		{
			PagePrinterClass p=new PagePrinterClass();
			p.Print(CreatePrintCommand("title a"));
			// No data has been printed yet, so there is no break. The second NewDataPage breaks,
			// and "title c" lands on page two.
			p.NewDataPage();
			p.Print(CreatePrintCommand("title b"));
			p.PrintData(CreatePrintCommand("Data"));
			p.NewDataPage();
			p.Print(CreatePrintCommand("title c"));
			Assert.AreEqual(2,p.PageCount);
		}

		[Test]
		public void TestNewDataPageAfterTitleOnSecondPage()
		{
			PagePrinterClass p=new PagePrinterClass();
			p.PrintData(CreatePrintCommand("Data"));
			p.NewDataPage();
			p.Print(CreatePrintCommand("title"));
			p.NewDataPage();
			p.PrintData(CreatePrintCommand("Data"));
			Assert.AreEqual(2,p.PageCount);
			// Page two holds only a title, so NewDataPage keeps it and "Data" follows at index 1.
			Assert.AreEqual("Data",p.GetPrintCommandString(1,1));
		}

		/// <summary>
		/// The same object prints itself into the page printer and, when drawn, logs name, page
		/// number and total pages.
		/// </summary>
		private class logCommand:GraphicsPrintCommand,PrintingCommand
		{
			private string _name;
			private StringBuilder _log;
			public logCommand(string name,StringBuilder log)
			{
				_name=name;
				_log=log;
			}
			public float Height { get { return 1; } }
			public float HeightRequiredForPrinting { get { return 1; } }
			public void Print(Printer printer)
			{
				printer.Print(this);
			}
			public void Print(Graphics g,float xOffSet,float yOffSet,int pageNum,int totalPages)
			{
				_log.AppendFormat("{0}{1}/{2} ",_name,pageNum,totalPages);
			}
		}

		// runs the print events the way PrintDocument.Print does, which needs an installed printer
		private class testDocument:PrintDocument
		{
			/// <summary>
			/// BeginPrint is raised once, then PrintPage repeats until HasMorePages is false, on a
			/// 1x1 bitmap graphics.
			/// </summary>
			public void PrintHere()
			{
				OnBeginPrint(new PrintEventArgs());
				PrintPageEventArgs e;
				do
				{
					e=new PrintPageEventArgs(Graphics.FromImage(new Bitmap(1,1)),new Rectangle(0,0,1,1),new Rectangle(0,0,1,1),null);
					OnPrintPage(e);
				} while (e.HasMorePages);
			}
		}

		[Test]
		public void TestPageFooterThroughPrintDocument()
		{
			StringBuilder log=new StringBuilder();
			PagePrinterClass p=new PagePrinterClass();
			testDocument d=new testDocument();
			new PrinterBridgeToPrintDocument(d,p);
			// This overrides the height the bridge took from the document's page settings.
			p.SetPageHeight(3);
			p.AddPageFooterCommand(new logCommand("f",log));
			for (int i=0;i<3;i++)
			{
				p.PrintData(new logCommand("d",log));
			}
			d.PrintHere();
			d.PrintHere();
			// The third "d" needs 1+2+1=4>3, so it moves to page two, and each closed page ends
			// with "f". The second PrintHere repeats the same two pages, because GetPages closes
			// only the still-open page.
			Assert.AreEqual("d1/2 d1/2 f1/2 d2/2 f2/2 d1/2 d1/2 f1/2 d2/2 f2/2 ",log.ToString());
		}
	}
}
