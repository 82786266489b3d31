using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace StyleDemo
{
    /// <summary>
    /// A window of the calling program: a button, a text box, a label and a two-band grid.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "StyleDemo";
            ClientSize = new Size(420, 260);
            Controls.Add(new Button { Text = "Save", Location = new Point(12, 12) });
            Controls.Add(new TextBox { Text = "Order 1", Location = new Point(100, 14), Width = 150 });
            Controls.Add(new Label { Text = "Orders", Location = new Point(12, 50) });
            Grid = new UltraGrid { Location = new Point(12, 80), Size = new Size(396, 168) };
            foreach (string band in new[] { "Orders", "Lines" })
            {
                UltraGridBand gridBand = Grid.DisplayLayout.Bands.Add(band);
                gridBand.Columns.Add("Amount");
                gridBand.Columns.Add("Status").RowLayoutColumnInfo.OriginX = 1;
            }
            for (int i = 0; i < 3; i++)
            {
                RowsCollection lines = Grid.Rows.Add().ChildBands["Lines"].Rows;
                lines.Add();
                lines.Add();
            }
            Controls.Add(Grid);
        }

        public UltraGrid Grid { get; private set; }
    }

    public static class Program
    {
        /// <summary>
        /// Styles the window from style.xml in the current directory and shows it.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // The log folder is the calling program's to create.
            Directory.CreateDirectory("log");
            MainForm form = new MainForm();
            CoreControlBase core = new CoreControlBase();
            core.SetControlStyle(form, "style.xml");
            core.setValuelist(form.Grid, "Status", new Dictionary<string, string> { { "0", "Open" }, { "1", "Closed" } });
            core.SetConditionValueAppearance(form.Grid, 0, "Amount", ConditionOperator.GreaterThan, LogicalOperator.And, 100, 500, Color.Red, Color.White);
            Application.Run(form);
        }
    }
}
