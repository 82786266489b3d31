// Stand-in for the Infragistics grid's layout: bands, columns and their settings, which are kept
// and can be read back.
using System.Collections.Generic;
using Infragistics.Win.CalcEngine;
using Infragistics.Win.Layout;

namespace Infragistics.Win.UltraWinGrid
{
    public enum RowLayoutSizing
    {
        Default,
        None,
        Horizontal
    }

    public enum LabelPosition
    {
        Default,
        LabelOnly
    }

    public enum ColumnStyle
    {
        Default,
        DropDownList
    }

    /// <summary>
    /// The bands, value lists and layout-wide settings of a grid.
    /// </summary>
    public class UltraGridLayout
    {
        public UltraGridLayout()
        {
            Bands = new BandsCollection();
            ValueLists = new ValueListsCollection();
            Override = new UltraGridOverride();
        }

        public BandsCollection Bands { get; private set; }
        public ValueListsCollection ValueLists { get; private set; }
        public UltraGridOverride Override { get; private set; }
    }

    /// <summary>
    /// The bands of a grid. Band i + 1 is the child band of band i.
    /// </summary>
    public class BandsCollection : List<UltraGridBand>
    {
        public UltraGridBand Add(string key)
        {
            UltraGridBand band = new UltraGridBand(this, key);
            Add(band);
            return band;
        }
    }

    public class UltraGridBand
    {
        private BandsCollection bands;

        internal UltraGridBand(BandsCollection bands, string key)
        {
            this.bands = bands;
            Key = key;
            Index = bands.Count;
            Override = new UltraGridOverride();
            Columns = new ColumnsCollection();
        }

        public string Key { get; private set; }
        public int Index { get; private set; }
        public bool CardView { get; set; }
        public UltraGridOverride Override { get; private set; }
        public ColumnsCollection Columns { get; private set; }

        internal UltraGridBand ChildBand
        {
            get
            {
                // In this stub a band's child is simply the next band in the collection; in
                // Infragistics a band's parent comes from the data source's relations, so the next
                // band can be a child of another band.
                return Index + 1 < bands.Count ? bands[Index + 1] : null;
            }
        }
    }

    /// <summary>
    /// Settings of a band, or of the whole layout.
    /// </summary>
    public class UltraGridOverride
    {
        public UltraGridOverride()
        {
            HeaderAppearance = new Appearance("Header");
            RowSelectorAppearance = new Appearance("RowSelector");
            RowAppearance = new Appearance("Row");
        }

        public RowLayoutSizing AllowRowLayoutCellSizing { get; set; }
        public GridBagLayoutAllowSpanSizing AllowRowLayoutCellSpanSizing { get; set; }
        public GridBagLayoutAllowMoving AllowRowLayoutColMoving { get; set; }
        public RowLayoutSizing AllowRowLayoutLabelSizing { get; set; }
        public GridBagLayoutAllowSpanSizing AllowRowLayoutLabelSpanSizing { get; set; }
        public Appearance HeaderAppearance { get; private set; }
        public Appearance RowSelectorAppearance { get; private set; }
        public Appearance RowAppearance { get; private set; }
    }

    public class ColumnsCollection : List<UltraGridColumn>
    {
        public UltraGridColumn this[string key]
        {
            get
            {
                // An unknown key gives null here through List.Find, whereas the Infragistics
                // columns collection throws for a key it does not hold.
                return Find(column => column.Key == key);
            }
        }

        public UltraGridColumn Add(string key)
        {
            UltraGridColumn column = new UltraGridColumn(key, Count);
            Add(column);
            return column;
        }
    }

    public class UltraGridColumn : IFormulaProvider
    {
        internal UltraGridColumn(string key, int index)
        {
            Key = key;
            Index = index;
            RowLayoutColumnInfo = new RowLayoutColumnInfo();
        }

        public string Key { get; private set; }
        public int Index { get; private set; }
        public bool Hidden { get; set; }
        public RowLayoutColumnInfo RowLayoutColumnInfo { get; private set; }
        public ColumnStyle Style { get; set; }
        public ValueList ValueList { get; set; }
        public ConditionValueAppearance ValueBasedAppearance { get; set; }
    }

    /// <summary>
    /// Where a column stands in the row layout.
    /// </summary>
    public class RowLayoutColumnInfo
    {
        public int OriginX { get; set; }
        public LabelPosition LabelPosition { get; set; }
    }
}
