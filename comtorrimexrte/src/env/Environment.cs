/*
 * Answers environment and locale queries for the runtime. Most members pass the call straight to
 * RTEmanager.CoreExecutor and hold no value of their own. The exceptions are a code page cached
 * for GetEncoding, a constant ForwardSlashUsage, and two static helpers that load the fonts and
 * colors tables from text.
 */
using System;
using com.torrimex.unipaas;
using com.torrimex.unipaas.management.env;

namespace com.torrimex.rte.env
{
	class Environment : IEnvironment
	{
        /// <summary>
        /// Cached code page, where 0 means it has not been fetched yet. If the core itself returns
        /// 0, the value stays 0, so every GetEncoding call asks the core again.
        /// </summary>
        int _codePage;
	    public char Language
	    {
            get
            {
                return RTEmanager.CoreExecutor.GetLanguage();
            }
	    }

        public char GetDateMode(int compIdx)
        {
            return RTEmanager.CoreExecutor.GetDateMode(compIdx);
        }

        public Int32 GetCentury(Int32 compIdx)
        {
            return RTEmanager.CoreExecutor.GetCentury(compIdx);
        }

        public char GetDate()
        {
            return RTEmanager.CoreExecutor.GetDate();
        }

        public char GetTime()
        {
            return RTEmanager.CoreExecutor.GetTime();
        }

        public char GetDecimal()
        {
            return RTEmanager.CoreExecutor.GetDecimal();

        }

        public bool CanReplaceDecimalSeparator()
        {
            return RTEmanager.CoreExecutor.CanReplaceDecimalSeparator();
        }

        public char GetThousands()
        {
            return RTEmanager.CoreExecutor.GetThousands();

        }

        public Int32 GetDefaultColor()
        {
            return RTEmanager.CoreExecutor.GetDefaultColor();

        }

        public System.String GetGUID()
        {
            return RTEmanager.CoreExecutor.GetGUID();

        }

        public bool GetLocalAs400Set()
        {
            return RTEmanager.CoreExecutor.GetLocalAs400Set();
        }

        public int GetSignificantNumSize()
        {
            return RTEmanager.CoreExecutor.GetSignificantNumSize();

        }

        public int GetDebugLevel()
        {
            return RTEmanager.CoreExecutor.GetDebugLevel();
        }

        public System.Text.Encoding GetEncoding()
        {
            // The code page is fetched only on first use; later calls reuse the cached number.
            if (_codePage == 0)
                _codePage = RTEmanager.CoreExecutor.GetCodePage();
            // Encoding.GetEncoding throws ArgumentException or NotSupportedException for a code
            // page it cannot map, and both derive from SystemException. Callers therefore get null
            // rather than an exception and must handle a null Encoding.
            try
            {
                return System.Text.Encoding.GetEncoding(_codePage);
            }
            catch (SystemException)
            {
                return null;
            }
		}

        public String ForwardSlashUsage
        {
            // This value is a constant and is not read from the core like the other settings.
            get { return String.Empty; }
        }

        public String GetDropUserFormats()
        {
            // The drop formats are scoped to whichever runtime context Manager reports as current
            // at the time of the call.
            return RTEmanager.CoreExecutor.GetDropUserFormats(Manager.GetCurrentContextID());
        }

        internal static void FillFontsTable(String content)
    	{
            // FillFrom takes bytes, so the text is encoded as UTF-8 first; FillColorsTable below
            // does the same for the colors table.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(content);
            Manager.GetFontsTable().FillFrom(bytes);
        }

        internal static void FillColorsTable(String content)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(content);
            Manager.GetColorsTable().FillFrom(bytes);
        }

        internal bool GetAccessTest()
        {
            return RTEmanager.CoreExecutor.GetAccessTest();
        }

        internal bool GetWindowsXPThemes()
        {
            return RTEmanager.CoreExecutor.GetWindowsXPThemes(); 
        }

        public bool GetSpecialEngLogon()
        {
            return RTEmanager.CoreExecutor.GetSpecialEngLogon(); 
        }

        public bool GetSpecialSwfControlNameProperty()
        {
            return RTEmanager.CoreExecutor.GetSpecialSwfControlNameProperty(); 
        }

    }
}
