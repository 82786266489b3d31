/*
 * Each test gets its own temporary folder, with a log subfolder, made the current directory, so
 * style.xml and the daily log file are written there; Dispose puts the old directory back and
 * deletes the folder. The helpers wrap style sections in a Control root, attach child controls to
 * a form before styling it, read today's log, build grids of known shape, and call Control's
 * protected input methods by reflection. The tests then check section precedence, value
 * conversion, error logging, the skip list, grid set-up and keyboard handling, value lists,
 * conditions, the hashtable helper and the log format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using RalvoRix.CA03;
using Xunit;

// CoreLoadXml.NotLoadWin and the current directory, where the log goes, are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalvoRix.Tests
{
    /// <summary>
    /// An empty subclass gives the form a type name of its own, which the tests use both as a style
    /// section name and, in full, as a skip-list entry.
    /// </summary>
    public class TestForm : Form
    {
    }

    /// <summary>
    /// Drives the library as a calling program does: a style file on disk, a window of real
    /// controls, and grid input raised through Control's own input methods.
    /// </summary>
    public class CoreControlBaseTests : IDisposable
    {
        /// <summary>
        /// A Guid-named folder keeps one test's style file and log apart from any other's.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// Read when the test instance is created, before the constructor changes the current
        /// directory, so Dispose can restore it.
        /// </summary>
        private readonly string oldDirectory = Environment.CurrentDirectory;
        private readonly CoreControlBase core = new CoreControlBase();

        public CoreControlBaseTests()
        {
            // The log folder is created up front, as the calling program does, because Log reads
            // from folder/log.
            Directory.CreateDirectory(Path.Combine(folder, "log"));
            Environment.CurrentDirectory = folder;
            // LoadXml keeps the last skip list when a file has no sections.
            CoreLoadXml.NotLoadWin.Clear();
        }

        /// <summary>
        /// The old directory is restored first, so the folder is no longer the current directory
        /// when it is deleted.
        /// </summary>
        public void Dispose()
        {
            Environment.CurrentDirectory = oldDirectory;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Every call overwrites the same style.xml; an empty string gives an empty Control root,
        /// which the grid tests use so that only the library's own grid set-up applies.
        /// </summary>
        private string StyleFile(string sections)
        {
            string path = Path.Combine(folder, "style.xml");
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Control>" + sections + "</Control>");
            return path;
        }

        /// <summary>
        /// Children are added before SetControlStyle runs, so styling reaches them through the
        /// form's Controls tree.
        /// </summary>
        private TestForm Styled(string sections, params Control[] children)
        {
            TestForm form = new TestForm();
            form.Controls.AddRange(children);
            core.SetControlStyle(form, StyleFile(sections));
            return form;
        }

        /// <summary>
        /// The file name is today's date as yyyyMMdd followed by "_StyleLoadlog.log".
        /// </summary>
        private string Log()
        {
            return File.ReadAllText(Path.Combine(folder, "log", DateTime.Now.ToString("yyyyMMdd") + "_StyleLoadlog.log"));
        }

        /// <summary>
        /// A grid whose bands each have columns A, B, C at OriginX 0, 1, 2, with rows rows, each
        /// holding rows child rows when there is a second band.
        /// </summary>
        private static UltraGrid Grid(int bands, int rows)
        {
            UltraGrid grid = new UltraGrid();
            for (int b = 0; b < bands; b++)
            {
                UltraGridBand band = grid.DisplayLayout.Bands.Add("Band" + b);
                foreach (string key in new[] { "A", "B", "C" })
                {
                    // Count is read after Add, so A, B and C get OriginX 0, 1 and 2.
                    band.Columns.Add(key).RowLayoutColumnInfo.OriginX = band.Columns.Count - 1;
                }
            }
            for (int i = 0; i < rows; i++)
            {
                UltraGridRow row = grid.Rows.Add();
                // The bands > 1 check matters: in the stub a row gets a "Band1" entry in
                // ChildBands only when its band has a next band, so with one band the lookup would
                // fail. Grid(2, 2) gives two top-level rows with two child rows each.
                for (int j = 0; bands > 1 && j < rows; j++)
                {
                    // Child rows go into Band1 only, so with three bands, band 2 has no rows.
                    row.ChildBands["Band1"].Rows.Add();
                }
            }
            return grid;
        }

        private static void Input(Control control, string method, EventArgs e)
        {
            // GetMethod finds the protected method declared on Control, and Invoke dispatches
            // virtually, so UltraGrid's override runs just as for real input.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        [Fact]
        public void StylesWholeTreeFormTakesDefaultOnlyControlsTheirOwnSectionWins()
        {
            Button button = new Button();
            Panel panel = new Panel();
            panel.Controls.Add(button);
            TestForm form = Styled("<Default><Text>default</Text><BackColor>Red</BackColor></Default>"
                + "<TestForm><Text>own</Text></TestForm><Button><Text>button</Text></Button>", panel);

            // The form has its own TestForm section, yet the test expects Default's text, not
            // "own".
            Assert.Equal("default", form.Text);
            Assert.Equal(Color.Red, form.BackColor);
            Assert.Equal("button", button.Text);
            // The button's own section sets only Text, and BackColor still comes from Default, so
            // the two sections are expected to merge property by property.
            Assert.Equal(Color.Red, button.BackColor);
            // The panel has no section of its own and takes Default.
            Assert.Equal("default", panel.Text);
        }

        [Fact]
        public void ConvertsColourFormsBooleanInt32AndEnumValues()
        {
            Button button = new Button();
            Label label = new Label();
            Styled("<Button><BackColor>240, 249, 198</BackColor><ForeColor>Color.Blue</ForeColor>"
                + "<FlatStyle>FlatStyle.Flat</FlatStyle><Enabled>False</Enabled><TabIndex>7</TabIndex></Button>"
                + "<Label><BackColor>Green</BackColor><TextAlign>MiddleRight</TextAlign></Label>", button, label);

            // Colours are given as "R, G, B", as a bare name and with a "Color." prefix; enums are
            // given with and without their type name.
            Assert.Equal(Color.FromArgb(240, 249, 198), button.BackColor);
            Assert.Equal(Color.Blue, button.ForeColor);
            Assert.Equal(FlatStyle.Flat, button.FlatStyle);
            Assert.False(button.Enabled);
            Assert.Equal(7, button.TabIndex);
            Assert.Equal(Color.Green, label.BackColor);
            Assert.Equal(ContentAlignment.MiddleRight, label.TextAlign);
        }

        [Fact]
        public void BadEntryIsLoggedAndTheRestStillApplies()
        {
            Button button = new Button();
            // "seven" cannot become an Int32; Text, which comes after it, must still be applied.
            Styled("<Button><TabIndex>seven</TabIndex><Text>still</Text></Button>", button);

            Assert.Equal("still", button.Text);
            Assert.Contains(">>>  Error  <<<", Log());
        }

        [Fact]
        public void SkippedWindowAndItsChildrenAreLeftUntouched()
        {
            Button button = new Button();
            // The skip entry is the form's full type name; the button is a child of the skipped
            // form, so it keeps its empty text despite its own section.
            TestForm form = Styled("<NotLoadedSyleWin><RalvoRix.Tests.TestForm /></NotLoadedSyleWin>"
                + "<Default><Text>default</Text></Default><Button><Text>button</Text></Button>", button);

            Assert.Equal("", form.Text);
            Assert.Equal("", button.Text);
        }

        [Fact]
        public void LoadXmlReadsSectionsSkipListAndKeepsFirstOfRepeatedNames()
        {
            Dictionary<string, Dictionary<string, object>> style = CoreLoadXml.LoadXml(StyleFile(
                "<NotLoadedSyleWin><A.Win /><B.Win /></NotLoadedSyleWin>"
                + "<Button><Text>first</Text><Text>second</Text><Width>5</Width></Button>"
                + "<Button><Text>other</Text></Button><Empty />"));

            // The second Button section, the empty section and the skip list itself are not among
            // the keys; within a section the first Text wins, and values stay strings ("5").
            Assert.Equal(new[] { "Button" }, style.Keys.ToArray());
            Assert.Equal("first", style["Button"]["Text"]);
            Assert.Equal("5", style["Button"]["Width"]);
            Assert.Equal(new object[] { "A.Win", "B.Win" }, CoreLoadXml.NotLoadWin.ToArray());
        }

        [Fact]
        public void LoadXmlOfMissingFileLogsAndGivesEmptyResult()
        {
            // A missing file is expected to give an empty dictionary rather than an exception,
            // with the file name written to the log.
            Assert.Empty(CoreLoadXml.LoadXml(Path.Combine(folder, "missing.xml")));
            Assert.Contains("missing.xml", Log());
        }

        [Fact]
        public void StylesInfragisticsObjectsByPropertyPath()
        {
            UltraGrid grid = Grid(1, 1);
            // Section entries are dotted property paths, walked from the grid down to the
            // Appearance.
            Styled("<UltraGrid><DisplayLayout.Override.HeaderAppearance.BackColor>Red</DisplayLayout.Override.HeaderAppearance.BackColor>"
                + "<DisplayLayout.Override.HeaderAppearance.BackGradientStyle>GradientStyle.Vertical</DisplayLayout.Override.HeaderAppearance.BackGradientStyle></UltraGrid>"
                + "<UltraGridOverride><RowAppearance.ForeColor>Blue</RowAppearance.ForeColor></UltraGridOverride>", grid);
            UltraGridOverride bandOverride = grid.DisplayLayout.Bands[0].Override;
            // The UltraGridOverride section is applied here by a direct call, with band 0's
            // override as the target object.
            core.SetObjectPropertyValue(bandOverride);

            Assert.Equal(Color.Red, grid.DisplayLayout.Override.HeaderAppearance.BackColor);
            Assert.Equal(GradientStyle.Vertical, grid.DisplayLayout.Override.HeaderAppearance.BackGradientStyle);
            Assert.Equal(Color.Blue, bandOverride.RowAppearance.ForeColor);
        }

        [Fact]
        public void CardViewGridTakesCardViewSectionAndNoSetUp()
        {
            UltraGrid grid = Grid(2, 1);
            grid.DisplayLayout.Bands[1].CardView = true;
            Styled("<UltraGrid><DisplayLayout.Override.HeaderAppearance.BackColor>Red</DisplayLayout.Override.HeaderAppearance.BackColor></UltraGrid>"
                + "<UltraGridCardView><DisplayLayout.Override.RowAppearance.BackColor>Blue</DisplayLayout.Override.RowAppearance.BackColor></UltraGridCardView>", grid);

            // With a card-view band the UltraGrid section is not applied and the UltraGridCardView
            // section is; band 0 keeps its Default sizing and band 1's header keeps no colour, so
            // none of the usual grid set-up runs.
            Assert.Equal(Color.Empty, grid.DisplayLayout.Override.HeaderAppearance.BackColor);
            Assert.Equal(Color.Blue, grid.DisplayLayout.Override.RowAppearance.BackColor);
            Assert.Equal(RowLayoutSizing.Default, grid.DisplayLayout.Bands[0].Override.AllowRowLayoutCellSizing);
            Assert.Equal(Color.Empty, grid.DisplayLayout.Bands[1].Override.HeaderAppearance.BackColor);
        }

        [Fact]
        public void StyledGridExpandsOnDoubleClickDeletesWithoutPromptAndFixesLayout()
        {
            UltraGrid grid = Grid(2, 2);
            Styled("", grid);
            bool? prompt = null;
            // Subscribed after styling, so this handler runs after any handler the library added
            // and sees the DisplayPromptMsg it left.
            grid.BeforeRowsDeleted += (sender, e) => prompt = e.DisplayPromptMsg;
            UltraGridRow row = grid.Rows[0];
            grid.ActiveCell = row.Cells[0];

            // The first double-click on the active cell expands its row, and the second collapses
            // it again.
            Input(grid, "OnDoubleClick", EventArgs.Empty);
            Assert.True(row.IsExpanded);
            Input(grid, "OnDoubleClick", EventArgs.Empty);
            Assert.False(row.IsExpanded);
            // The stub deletes the active row on Delete, so one of the two top-level rows is left.
            Input(grid, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            Assert.False(prompt);
            Assert.Single(grid.Rows);
            foreach (UltraGridBand band in grid.DisplayLayout.Bands)
            {
                Assert.Equal(RowLayoutSizing.None, band.Override.AllowRowLayoutCellSizing);
                Assert.Equal(Infragistics.Win.Layout.GridBagLayoutAllowMoving.None, band.Override.AllowRowLayoutColMoving);
                Assert.Equal(RowLayoutSizing.Horizontal, band.Override.AllowRowLayoutLabelSizing);
            }
            // Only the child band's header is expected to take this colour.
            Assert.Equal(Color.FromArgb(233, 242, 199), grid.DisplayLayout.Bands[1].Override.HeaderAppearance.BackColor);
        }

        [Fact]
        public void ThreeBandGridColoursBothChildBandsOnly()
        {
            UltraGrid grid = Grid(3, 1);
            Styled("", grid);

            // Band 0 keeps an empty row border while bands 1 and 2 are coloured, even though band
            // 2 holds no rows.
            Assert.Equal(Color.Empty, grid.DisplayLayout.Bands[0].Override.RowAppearance.BorderColor);
            Assert.Equal(Color.FromArgb(170, 184, 131), grid.DisplayLayout.Bands[1].Override.RowAppearance.BorderColor);
            Assert.Equal(GradientStyle.Vertical, grid.DisplayLayout.Bands[2].Override.RowSelectorAppearance.BackGradientStyle);
        }

        [Fact]
        public void ArrowKeysMoveByOriginXSkippingHiddenColumnsAndEnterEditMode()
        {
            UltraGrid grid = Grid(1, 2);
            grid.DisplayLayout.Bands[0].Columns["B"].Hidden = true;
            Styled("", grid);
            // The active cell is row 1's cell A, at OriginX 0.
            grid.ActiveCell = grid.Rows[1].Cells[0];

            // Column B at OriginX 1 is hidden, so Right moves from A straight to C at OriginX 2
            // and puts that cell into edit mode.
            Input(grid, "OnKeyDown", new KeyEventArgs(Keys.Right));
            Assert.Same(grid.Rows[1].Cells[2], grid.ActiveCell);
            Assert.True(grid.ActiveCell.IsInEditMode);
            Input(grid, "OnKeyDown", new KeyEventArgs(Keys.Left));
            Assert.Same(grid.Rows[1].Cells[0], grid.ActiveCell);
        }

        [Fact]
        public void ArrowKeysStopAtTheFirstAndLastRowOfTheirParent()
        {
            UltraGrid grid = Grid(2, 2);
            Styled("", grid);
            RowsCollection children = grid.Rows[0].ChildBands["Band1"].Rows;

            grid.ActiveCell = grid.Rows[0].Cells[1];
            // Up from the first top-level row leaves the active cell where it is.
            Input(grid, "OnKeyDown", new KeyEventArgs(Keys.Up));
            Assert.Same(grid.Rows[0].Cells[1], grid.ActiveCell);
            Input(grid, "OnKeyDown", new KeyEventArgs(Keys.Down));
            // The second Down stops on the last top-level row; it neither wraps round nor moves
            // into child rows, and the column (index 1) is kept.
            Input(grid, "OnKeyDown", new KeyEventArgs(Keys.Down));
            Assert.Same(grid.Rows[1].Cells[1], grid.ActiveCell);

            grid.ActiveCell = children[0].Cells[1];
            // Among child rows the same limit holds: two Downs from the first child end on the
            // parent's last child.
            Input(grid, "OnKeyDown", new KeyEventArgs(Keys.Down));
            Input(grid, "OnKeyDown", new KeyEventArgs(Keys.Down));
            Assert.Same(children[1].Cells[1], grid.ActiveCell);
        }

        [Fact]
        public void ConditionValueAppearancePutsConditionGroupOnColumn()
        {
            UltraGrid grid = Grid(1, 1);
            // Arguments are band 0, column B, operator, combine operator, compare value 3, formula
            // value 5, back colour and fore colour.
            core.SetConditionValueAppearance(grid, 0, "B", ConditionOperator.GreaterThan, LogicalOperator.Or, 3, 5, Color.Red, Color.White);

            UltraGridColumn column = grid.DisplayLayout.Bands[0].Columns["B"];
            KeyValuePair<ICondition, Infragistics.Win.Appearance> entry = column.ValueBasedAppearance.Single();
            ConditionGroup group = (ConditionGroup)entry.Key;
            OperatorCondition operatorCondition = (OperatorCondition)group[0];
            FormulaCondition formulaCondition = (FormulaCondition)group[1];
            Assert.Equal(LogicalOperator.Or, group.CombineOperator);
            Assert.Equal(ConditionOperator.GreaterThan, operatorCondition.Operator);
            Assert.Equal(3, operatorCondition.CompareValue);
            Assert.Same(column, formulaCondition.FormulaProvider);
            // The second value becomes a formula on the column: 5 gives "[ConditionValue] = 5".
            Assert.Equal("[ConditionValue] = 5", formulaCondition.Formula);
            Assert.Equal(Color.Red, entry.Value.BackColor);
            Assert.Equal(Color.White, entry.Value.ForeColor);
        }

        [Fact]
        public void ValueListIsBoundToBandZeroColumnOnce()
        {
            UltraGrid grid = Grid(1, 1);
            core.setValuelist(grid, "C", new Dictionary<string, string> { { "1", "One" }, { "2", "Two" } });
            // A second call for the same column key is expected to leave the first list as it is,
            // so "3" is never added.
            core.setValuelist(grid, "C", new Dictionary<string, string> { { "3", "Three" } });

            UltraGridColumn column = grid.DisplayLayout.Bands[0].Columns["C"];
            // The list is kept in the layout under the column's key, and the column refers to that
            // same object.
            Assert.Same(grid.DisplayLayout.ValueLists["C"], column.ValueList);
            Assert.Equal(Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList, column.Style);
            Assert.Equal(new object[] { "1", "2" }, column.ValueList.ValueListItems.Keys.ToArray());
            Assert.Equal("Two", column.ValueList.ValueListItems["2"]);
        }

        [Fact]
        public void HashtableMinKeyGivesItsValueAndNullOrEmptyGiveFalse()
        {
            int value;
            // The smallest key is 2, so its value, 20, is returned.
            Assert.True(core.GetHashtableMinKeyValue(new Hashtable { { 5, 50 }, { 2, 20 }, { 9, 90 } }, out value));
            Assert.Equal(20, value);
            Assert.False(core.GetHashtableMinKeyValue(null, out value));
            Assert.False(core.GetHashtableMinKeyValue(new Hashtable(), out value));
        }

        [Fact]
        public void LogAppendsHeaderMessageAndBlankLineToDailyFile()
        {
            // Each entry is a header line ending with the level, user and code markers, then the
            // message, then a blank line.
            CoreWriteLogFileBase.WriteLog("first", "user", "code", LogInfoLevel.Error);
            ((ILogServiceBase)new CoreWriteLogFileBase()).WriteLog("second");

            string[] lines = Log().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.EndsWith(">>>  Error  <<<>>>  user  <<<>>>  code  <<<", lines[0]);
            Assert.Equal(new[] { "first", "" }, lines.Skip(1).Take(2));
            // The one-argument interface call writes a header with a "Message" marker.
            Assert.EndsWith("<<<>>>  Message  <<<", lines[3]);
            // "second" ends with two line breaks, so splitting the file leaves "second", the blank
            // line and an empty last piece.
            Assert.Equal(new[] { "second", "", "" }, lines.Skip(4));
        }
    }
}
