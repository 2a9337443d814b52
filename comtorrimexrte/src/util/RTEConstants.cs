using System;

namespace com.torrimex.rte.util
{
    class RTEConstants
    {
        /// <summary>
        /// A layer of 1 places the username pane left of the default pane.
        /// </summary>
        internal const Int32 SB_USERNAME_PANE_LAYER = 1; //username pane is located left of the default pane
        internal const Int32 SB_USERNAME_PANE_WIDTH = 150;
    }
}
