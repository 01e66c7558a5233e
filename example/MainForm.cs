/*
 * Hosts the bill designer in a window and moves one current BillTemplate between the designer view
 * and the entry view. Design hands the template to the designer. SaveTemplate and Entry first
 * replace it with designer.GetTemplate(), so designer edits reach a file or the entry view only
 * through that call. Entry makes sure the template's table exists before showing the entry
 * controls, and SaveBill turns the typed values into an insert that Execute runs. The toolbar
 * combo and the designer's active tool are kept in step in both directions.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using BillTemplateTools;
using BillTemplateTools.HelpLib;
using BillTemplateTools.TemplateControl;

namespace BillTemplateExample
{
    /// <summary>
    /// The host's part: hosts the designer, opens and saves template files and runs the SQL the
    /// template builds.
    /// </summary>
    public class MainForm : Form
    {
        private BillDesignerCtrl designer = new BillDesignerCtrl();
        private BackGroundPanel panel = new BackGroundPanel();
        private ToolStripComboBox toolChoice = new ToolStripComboBox();
        private ToolStripTextBox nameBox = new ToolStripTextBox();
        private ToolStripLabel status = new ToolStripLabel();
        /// <summary>
        /// Current template, replaced by New, Open, Save and Entry; the constructor's NewTemplate
        /// call means a template is in place before any button is pressed.
        /// </summary>
        private BillTemplate template;

        public MainForm()
        {
            this.Text = "Bill template example";
            this.ClientSize = new Size(900, 650);

            this.toolChoice.DropDownStyle = ComboBoxStyle.DropDownList;
            // Casts each int below NumberOfDrawTools to the enum, so the list shows the tools in
            // numeric order and leaves out the NumberOfDrawTools count itself.
            for (int i = 0; i < (int)BillDesignerCtrl.DrawToolType.NumberOfDrawTools; i++)
                this.toolChoice.Items.Add((BillDesignerCtrl.DrawToolType)i);
            this.toolChoice.SelectedIndexChanged += delegate { this.designer.ActiveTool = (BillDesignerCtrl.DrawToolType)this.toolChoice.SelectedItem; };
            // A drawing tool hands back to the pointer when an item is drawn.
            this.designer.MouseUp += delegate { this.toolChoice.SelectedItem = this.designer.ActiveTool; };
            this.nameBox.Text = "Invoice";

            ToolStrip strip = new ToolStrip();
            strip.Items.Add(this.toolChoice);
            strip.Items.Add(new ToolStripLabel("Name"));
            strip.Items.Add(this.nameBox);
            strip.Items.Add("New", null, delegate { NewTemplate(); });
            strip.Items.Add("Open...", null, delegate { OpenTemplate(); });
            strip.Items.Add("Save...", null, delegate { SaveTemplate(); });
            strip.Items.Add("Design", null, delegate { Design(); });
            strip.Items.Add("Entry", null, delegate { Entry(); });
            strip.Items.Add("Save bill", null, delegate { SaveBill(); });
            strip.Items.Add(this.status);

            // The fill-docked host is added before the strip, so WinForms docks the strip first
            // and the host takes the remaining space; AutoScroll lets a template larger than the
            // window scroll.
            Panel host = new Panel();
            host.Dock = DockStyle.Fill;
            host.AutoScroll = true;
            host.Controls.Add(this.panel);
            this.Controls.Add(host);
            this.Controls.Add(strip);
            NewTemplate();
        }

        private void NewTemplate()
        {
            this.template = new BillTemplate();
            this.template.TemplateName = this.nameBox.Text;
            this.template.Width = 800;
            this.template.Height = 560;
            Design();
        }

        private void OpenTemplate()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Bill templates (*.bill)|*.bill|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // Reads back a template written by SaveTemplate, and a file holding any other type
                // makes the cast throw. A cancelled dialog leaves the current template as it is.
                using (Stream stream = File.OpenRead(dialog.FileName))
                    this.template = (BillTemplate)new BinaryFormatter().Deserialize(stream);
            }
            Design();
        }

        private void SaveTemplate()
        {
            // Taken from the designer before the dialog opens, so the current template is
            // refreshed even when saving is cancelled.
            this.template = this.designer.GetTemplate();
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Bill templates (*.bill)|*.bill";
                dialog.FileName = this.template.TemplateName;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                using (Stream stream = File.Create(dialog.FileName))
                    new BinaryFormatter().Serialize(stream, this.template);
            }
        }

        private void Design()
        {
            // Clears whatever view was showing, entry controls or an earlier designer, before
            // DesignBill puts the designer back in the panel.
            this.panel.Panel1.Controls.Clear();
            this.template.DesignBill(this.designer, this.panel);
            this.nameBox.Text = this.template.TemplateName;
            this.toolChoice.SelectedItem = BillDesignerCtrl.DrawToolType.Pointer;
            this.status.Text = "Designing";
        }

        /// <summary>
        /// Shows the designed template for entry, with the values saved so far; its table is
        /// created when missing.
        /// </summary>
        private void Entry()
        {
            this.template = this.designer.GetTemplate();
            List<string> columns = new List<string>(this.template.Fields.Keys);
            columns.Add("BillState");
            // Every column is TEXT, plus a BillState column. For a DBName of Invoice with fields
            // BillNo and Price this runs CREATE TABLE IF NOT EXISTS [Invoice] ([BillNo] TEXT,
            // [Price] TEXT, [BillState] TEXT); an existing table is left as it is.
            Execute("CREATE TABLE IF NOT EXISTS [" + this.template.DBName + "] ([" + string.Join("] TEXT, [", columns) + "] TEXT)");

            this.panel.Panel1.Controls.Clear();
            this.template.EnableAutoSameID();
            this.template.ShowBill(this.panel);
            this.status.Text = "Entering bills";
        }

        private void SaveBill()
        {
            List<ParameterDataTypeAndParameterValue> parameters = null;
            bool isSucess = false;
            // Passes "Saved" as the state value; when isSucess comes back false, nothing is
            // written.
            string sql = this.template.GetAccessInsertSqlAndParameters(ref parameters, ref isSucess, "Saved");
            if (!isSucess)
            {
                MessageBox.Show(this, "Enter the bill number first.", this.Text);
                return;
            }
            // Only the values go to Execute, in list order; each ParameterDataType is dropped.
            Execute(sql, parameters.ConvertAll(p => p.ParameterValue).ToArray());
            this.status.Text = "Bill saved";
        }

        /// <summary>
        /// Runs SQL with its parameters through BillConfig's provider and connection string.
        /// </summary>
        private static void Execute(string sql, params object[] values)
        {
            BillConfig config = BillConfig.CurrentConfig;
            // A new connection is opened per call and closed when the using block ends; parameters
            // get no names, only their order.
            using (DbConnection conn = DbProviderFactories.GetFactory(config.DataProvider).CreateConnection())
            {
                conn.ConnectionString = config.ConnectionString;
                conn.Open();
                DbCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                foreach (object value in values)
                {
                    DbParameter parameter = cmd.CreateParameter();
                    parameter.Value = value;
                    cmd.Parameters.Add(parameter);
                }
                cmd.ExecuteNonQuery();
            }
        }
    }
}
