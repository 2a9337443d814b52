/*
 * Splits a stream of print commands into pages by height. Each page is an ArrayList inside _pages,
 * and the last one is the page being filled. It is added lazily by CheckIfPageStarted, which also
 * runs the page headers. Print and PrintData close the page when the command plus reserved footer
 * space would exceed _pageHeight. Closing runs data footers if a data run was open, then page
 * footers. Header and footer PrintingCommands print back into this printer. While they run,
 * _excecuting blocks nested command execution and skips the page-break check, so they always land
 * on the current page.
 */
using System.Collections;

namespace Framework.Printing
{
	public class PagePrinterClass : Printer
	{
		private ArrayList _pages = new ArrayList();
		/// <summary>
		/// This is only valid once a page exists, because index -1 on an empty ArrayList throws.
		/// Callers check _pageStarted or _pages.Count first.
		/// </summary>
		private ArrayList _commandsInPage
		{ 
			get 
			{ 
				return _pages[_pages.Count-1] as ArrayList;
			} 
		}

		/// <summary>
		/// At float.MaxValue no height check ever breaks a page, so only NewPage or NewDataPage
		/// does until SetPageHeight is called.
		/// </summary>
		private float _pageHeight=float.MaxValue;

		/// <summary>
		/// This is the sum of command heights already on the current page, or 0 when no page is
		/// open.
		/// </summary>
		private float CurrentPageOfset
		{
			get
			{
				float ofset=0;
				if (!_pageStarted)
					return 0;

				foreach (PrintCommand command in _commandsInPage)
				{
					ofset+=command.Height;
				}
				return ofset;
			}
		}

		private float SpaceForPageFooter
		{
			get
			{
				float space=0;
				foreach (PrintingCommand command in this._pageFooters)
				{
					space+=command.HeightRequiredForPrinting;
				}
				return space;
			}
		}

		private float SpaceForDataFooter
		{
			get
			{
				float space=0;
				foreach (PrintingCommand command in this._dataFooter)
				{
					space+=command.HeightRequiredForPrinting;
				}
				return space;
			}
		}
		
		private float SpaceForDataHeader
		{
			get
			{
				float space=0;
				foreach (PrintingCommand command in this._dataHeader)
				{
					space+=command.HeightRequiredForPrinting;
				}
				return space;
			}
		}

		private ArrayList _pageHeaders=new ArrayList();
		private ArrayList _pageFooters=new ArrayList();

		private ArrayList _dataHeader=new ArrayList();
		private ArrayList _dataFooter=new ArrayList();

		private bool _pageStarted;
		private bool _lastWasDataPrining;
		private bool _wasDataPrintedInThisPage;

		private bool _excecuting;

		public PagePrinterClass()
		{
		}

		#region close
		public void Close()
		{
			ClosePreviousPage();
		}

		#endregion

		public void SetPageHeight(float val)
		{
			_pageHeight=val;
		}

		#region Page Settings

		private void ClosePreviousPage()
		{
			// An empty or unopened page is not closed, so repeated NewPage calls never produce
			// blank pages.
			if (!_pageStarted || _pages.Count==0 || _commandsInPage.Count==0)
			{
				return;
			}

			if (_lastWasDataPrining)
			{
				DataFooters();
			}
			PageFooters();

			_pageStarted=false;
			_lastWasDataPrining=false;
			_wasDataPrintedInThisPage=false;
		}

		#endregion

		#region printing
		public void Print(PrintCommand command)
		{
			if (_lastWasDataPrining)
			{
				this.DataFooters();
			}

			// Page headers are not counted here, because they are added only when
			// CheckIfPageStarted opens the page after this check.
			if (!_excecuting && this.SpaceForPageFooter+command.Height+CurrentPageOfset>_pageHeight)
			{
				this.NewPage();
			}

			CheckIfPageStarted();

			InternalPrint(command);
			_lastWasDataPrining=false;
		}

		private void InternalPrint(PrintCommand command)
		{
			_commandsInPage.Add(command);
		}

		private void CheckIfPageStarted()
		{
			if (_pageStarted)
			{
				return;
			}
			_pages.Add(new ArrayList());
			_pageStarted=true;
			PageHeaders();
		}

		public void PrintData(PrintCommand command)
		{
			if (!_lastWasDataPrining)
			{
				// Starting a data run reserves room for the data header, data footer and page
				// footer. Continuing a run reserves only the two footers. For example, with height
				// 6 and a data footer of 1, a line at offset 4 gives 1+4+1=6, which still fits.
				if (this.SpaceForDataFooter+this.SpaceForDataHeader+this.SpaceForPageFooter+command.Height+CurrentPageOfset>_pageHeight)
				{
					this.NewPage();
				}
			}
			else
			{
				if (this.SpaceForPageFooter+this.SpaceForDataFooter+CurrentPageOfset+command.Height>_pageHeight)
				{
					NewPage();
				}
			}

			CheckIfPageStarted();

			if (!_lastWasDataPrining)
			{
				DataHeaders();
			}
			InternalPrint(command);
			_lastWasDataPrining=true;
			_wasDataPrintedInThisPage=true;
		}

		/// <summary>
		/// Only the current page is closed, and the next print opens the new one.
		/// </summary>
		public void NewPage()
		{
			ClosePreviousPage();
		}

		/// <summary>
		/// A page holding only non-data prints is kept, so titles and their data stay together.
		/// </summary>
		public void NewDataPage()
		{
			if (this._wasDataPrintedInThisPage)
			{
				NewPage();
			}
		}
		#endregion

		#region assert

		/// <summary>
		/// Closing the page first means footers appear in the result. Any later print then starts a
		/// new page.
		/// </summary>
		internal string GetPrintCommandString(int page,int line)
		{
			ClosePreviousPage();
			return (_pages[page] as ArrayList)[line].ToString();
		}

		public IEnumerator GetPages()
		{
			// Getting the pages also closes the current page, adding its footers.
			ClosePreviousPage();
			return _pages.GetEnumerator();
		}

		public int PageCount
		{
			get
			{
				return _pages.Count;
			}
		}
		#endregion

		#region commands execution
		private void PageHeaders()
		{
			ExcecuteCommands(_pageHeaders);
		}

		private void ExcecuteCommands(IEnumerable commands)
		{
			// Footer commands call Print, which can call DataFooters again. This guard stops that
			// nested run.
			if (this._excecuting)
				return;
			
			_excecuting=true;
			foreach (PrintingCommand command in commands)
			{
				command.Print(this);
			}
			_excecuting=false;
		}

		private void PageFooters()
		{
			ExcecuteCommands(_pageFooters);
		}

		private void DataHeaders()
		{
			ExcecuteCommands(_dataHeader);
		}

		private void DataFooters()
		{
			ExcecuteCommands(_dataFooter);
		}
		#endregion

		#region modifying procedures

		public void AddPageHeaderCommand(PrintingCommand c )
		{
			_pageHeaders.Add(c);
		}

		public void RemovePageHeaderCommand(PrintingCommand c)
		{
			_pageHeaders.Remove(c);
		}

		public void AddPageFooterCommand(PrintingCommand c)
		{
			_pageFooters.Add(c);
		}

		public void RemovePageFooterCommand(PrintingCommand c)
		{
			_pageFooters.Remove(c);
		}

		public void AddDataHeaderCommand(PrintingCommand c)
		{
			_dataHeader.Add(c);
		}

		public void RemoveDataHeaderCommand(PrintingCommand c)
		{
			_dataHeader.Remove(c);
		}

		public void AddDataFooterCommand(PrintingCommand c)
		{
			_dataFooter.Add(c);
		}

		public void RemoveDataFooterCommand (PrintingCommand c)
		{
			_dataFooter.Remove(c);
		}
		#endregion

	}
}
