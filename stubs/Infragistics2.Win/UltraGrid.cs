// Stand-in for the Infragistics grid control. It draws nothing of its own; it keeps its layout and
// rows, and raises DoubleClickCell and BeforeRowsDeleted from its own Windows Forms input.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public enum UltraGridAction
    {
        Default,
        EnterEditMode
    }

    public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);

    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);

    public class DoubleClickCellEventArgs : EventArgs
    {
        public DoubleClickCellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; private set; }
    }

    public class BeforeRowsDeletedEventArgs : EventArgs
    {
        public BeforeRowsDeletedEventArgs()
        {
            DisplayPromptMsg = true;
        }

        public bool DisplayPromptMsg { get; set; }
    }

    public class UltraGrid : Control
    {
        private RowsCollection rows;
        private UltraGridCell activeCell;

        public event DoubleClickCellEventHandler DoubleClickCell;
        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout();
        }

        public UltraGridLayout DisplayLayout { get; private set; }

        /// <summary>
        /// The rows of band 0.
        /// </summary>
        public RowsCollection Rows
        {
            get
            {
                if (rows == null)
                {
                    rows = new RowsCollection(DisplayLayout.Bands[0], null);
                }
                return rows;
            }
        }

        /// <summary>
        /// The active cell. A cell that stops being active leaves edit mode.
        /// </summary>
        public UltraGridCell ActiveCell
        {
            get
            {
                return activeCell;
            }
            set
            {
                if (activeCell != null)
                {
                    activeCell.IsInEditMode = false;
                }
                activeCell = value;
            }
        }

        public void PerformAction(UltraGridAction action)
        {
            if (action == UltraGridAction.EnterEditMode && activeCell != null)
            {
                activeCell.IsInEditMode = true;
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // The arrow keys reach KeyDown instead of moving the focus.
            Keys key = keyData & Keys.KeyCode;
            return (key >= Keys.Left && key <= Keys.Down) || base.IsInputKey(keyData);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (activeCell != null && DoubleClickCell != null)
            {
                DoubleClickCell(this, new DoubleClickCellEventArgs(activeCell));
            }
        }

        /// <summary>
        /// The Delete key deletes the active row, without a dialog.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Delete && activeCell != null)
            {
                UltraGridRow row = activeCell.Row;
                if (BeforeRowsDeleted != null)
                {
                    BeforeRowsDeleted(this, new BeforeRowsDeletedEventArgs());
                }
                row.ParentCollection.Remove(row);
                ActiveCell = null;
            }
        }
    }
}
