// Stand-in for the Infragistics grid's rows and cells: rows hold one cell per column of their band
// and the rows of the child band under them, and can be expanded and collapsed.
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// The rows of one band, under one parent row (none for band 0).
    /// </summary>
    public class RowsCollection : List<UltraGridRow>
    {
        internal RowsCollection(UltraGridBand band, UltraGridRow parentRow)
        {
            Band = band;
            ParentRow = parentRow;
        }

        internal UltraGridBand Band { get; private set; }
        internal UltraGridRow ParentRow { get; private set; }

        public UltraGridRow Add()
        {
            UltraGridRow row = new UltraGridRow(this);
            Add(row);
            return row;
        }
    }

    public class UltraGridRow
    {
        internal RowsCollection ParentCollection { get; private set; }

        internal UltraGridRow(RowsCollection rows)
        {
            ParentCollection = rows;
            Cells = new List<UltraGridCell>();
            foreach (UltraGridColumn column in Band.Columns)
            {
                Cells.Add(new UltraGridCell(this, column));
            }
            ChildBands = new Dictionary<string, UltraGridChildBand>();
            if (Band.ChildBand != null)
            {
                ChildBands.Add(Band.ChildBand.Key, new UltraGridChildBand(new RowsCollection(Band.ChildBand, this)));
            }
        }

        public int Index
        {
            get
            {
                return ParentCollection.IndexOf(this);
            }
        }

        public UltraGridBand Band
        {
            get
            {
                return ParentCollection.Band;
            }
        }

        public UltraGridRow ParentRow
        {
            get
            {
                return ParentCollection.ParentRow;
            }
        }

        public List<UltraGridCell> Cells { get; private set; }
        public Dictionary<string, UltraGridChildBand> ChildBands { get; private set; }
        public bool IsExpanded { get; set; }

        public bool HasChild()
        {
            foreach (UltraGridChildBand childBand in ChildBands.Values)
            {
                if (childBand.Rows.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Expands this row and every row under it.
        /// </summary>
        public void ExpandAll()
        {
            SetExpanded(true);
        }

        /// <summary>
        /// Collapses this row and every row under it.
        /// </summary>
        public void CollapseAll()
        {
            SetExpanded(false);
        }

        private void SetExpanded(bool expanded)
        {
            IsExpanded = expanded;
            foreach (UltraGridChildBand childBand in ChildBands.Values)
            {
                foreach (UltraGridRow row in childBand.Rows)
                {
                    row.SetExpanded(expanded);
                }
            }
        }
    }

    /// <summary>
    /// The rows of a child band under one parent row.
    /// </summary>
    public class UltraGridChildBand
    {
        internal UltraGridChildBand(RowsCollection rows)
        {
            Rows = rows;
        }

        public RowsCollection Rows { get; private set; }
    }

    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }
        public bool IsInEditMode { get; internal set; }

        public UltraGridBand Band
        {
            get
            {
                return Row.Band;
            }
        }
    }
}
