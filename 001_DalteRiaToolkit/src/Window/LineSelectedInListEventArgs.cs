/*
 * Carries the previously and newly selected line numbers of a list selection change, as public
 * fields that handlers read.
 */
using System;

namespace DalteRia.Toolkit.Window
{
    public class LineSelectedInListEventArgs : EventArgs
    {
        public int OldLine;
        public int NewLine;

        public LineSelectedInListEventArgs(int OldLine, int NewLine)
        {
            this.OldLine = OldLine;
            this.NewLine = NewLine;
        }

        /// <summary>
        /// Used when there is no earlier selection: OldLine becomes -1, so handlers should read -1
        /// as no previous line.
        /// </summary>
        public LineSelectedInListEventArgs(int NewLine)
            : this(-1, NewLine) { }
    }
}
