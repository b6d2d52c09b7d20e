/*
 * Lets the user choose the COM port the distance meter is reached through. SelectedCOMPort is in
 * the "COMn:" form; the dialog only lists the ports and opens none of them itself.
 */
using Apex.CF;
using System;
using System.Windows.Forms;

namespace PlusDraw
{
    /// <summary>
    /// A modal chooser whose result counts only when OK was pressed: the caller presets
    /// SelectedCOMPort and reads it back after OK.
    /// </summary>
    public class DocumentCOMPort : System.Windows.Forms.Form
    {
        #region Windows
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox_COMPort;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
        #endregion
        #region Constructor
        public DocumentCOMPort()
        {
            InitializeComponent();
            // COM0: to COM9: are always listed; any other port string appears only after it is
            // assigned through SelectedCOMPort.
            for (int port = 0; port <= 9; port++)
                this.comboBox_COMPort.Items.Add("COM" + port + ":");
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_COMPort = new System.Windows.Forms.ComboBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.label1.Location = new System.Drawing.Point(24, 16);
            this.label1.Size = new System.Drawing.Size(192, 20);
            this.label1.Text = "Disto COM port:";
            this.comboBox_COMPort.Location = new System.Drawing.Point(24, 40);
            this.comboBox_COMPort.Size = new System.Drawing.Size(120, 22);
            this.comboBox_COMPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.button_OK.Location = new System.Drawing.Point(24, 80);
            this.button_OK.Size = new System.Drawing.Size(72, 24);
            this.button_OK.Text = "OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            this.button_Cancel.Location = new System.Drawing.Point(104, 80);
            this.button_Cancel.Size = new System.Drawing.Size(72, 24);
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_COMPort);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Text = "DocumentCOMPort";
        }
        #endregion

        public DialogResult ShowDialog(Control parent)
        {
            // Closing the window any other way than with OK leaves the choice unchanged.
            this.DialogResult = DialogResult.Cancel;
            return FormHelper.ShowDialog(this, parent);
        }

        #region Properties
        public string SelectedCOMPort
        {
            // This is null when nothing is selected; every item added is a string, so the cast
            // holds.
            get { return (string)this.comboBox_COMPort.SelectedItem; }
            set
            {
                // An unlisted value is added first so that it can be shown as selected; for
                // example, a document port of COM12: joins the list.
                if (!this.comboBox_COMPort.Items.Contains(value))
                    this.comboBox_COMPort.Items.Add(value);
                this.comboBox_COMPort.SelectedItem = value;
            }
        }
        #endregion

        #region Handler
        private void button_OK_Click(object sender, System.EventArgs e)
        {
            // OK is the only result that makes the caller copy the selection back to the document
            // form.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void button_Cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion
    }
}
