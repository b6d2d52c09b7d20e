/*
 * Lets the user enter a wall height as text or take it from a connected distance meter, and hands
 * the text back through WallHeight. ShowDialog attaches one shared handler to the connection's
 * three distance events and, for one device type, switches a key configuration while the dialog is
 * open, undoing both after the modal call returns. A measurement is written into the text box and
 * starts a 300 ms timer whose tick closes the form. Typed text is rewritten to the current
 * culture's decimal separator, and reverted to the last accepted value when it no longer parses as
 * a number. The Cancel menu item closes without a result; the title bar's ok closes with OK.
 */
using Apex.Disto;
using Apex.Disto.DistoSDK;
using Apex.CF;
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace PlusDraw
{
    public class DocumentWallHeight : System.Windows.Forms.Form
    {
        #region Windows
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.TextBox textBox1;
        private DistoConnection m_DistoConnection = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DistoConnection.DistoDistanceEventHandler distanceEventHandler;
        /// <summary>
        /// The last text the box accepted; typed input that fails to parse is rolled back to it.
        /// </summary>
        private String UnModified = "0";
        private InputPanel m_InputPanel;
        private System.Windows.Forms.Timer m_Timer;
        #endregion
        #region Constructor
        public DocumentWallHeight(DistoConnection distoConnection)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // A window without a meter (the command-line start) gets a connection never opened.
            this.m_DistoConnection = distoConnection ?? new DistoConnection();
            // Made once here so ShowDialog can attach and later detach the same delegate instance.
            this.distanceEventHandler = new DistoConnection.DistoDistanceEventHandler(m_DistoConnection_Distance);
            this.m_InputPanel = new InputPanel();
            this.m_Timer = new Timer();
            // Delay between a measurement arriving and the form closing, so the value is shown
            // briefly first.
            this.m_Timer.Interval = 300;
            this.m_Timer.Tick += new EventHandler(m_Timer_Tick);
        }
        #endregion

        #region This Form Designer
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DocumentWallHeight));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.menuItem1.Text = "Cancel";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            this.textBox1.Location = new System.Drawing.Point(24, 88);
            this.textBox1.Text = "";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(24, 16);
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.textBox1);
            this.Menu = this.mainMenu1;
            this.Text = "DocumentWallHeight";
        }
        #endregion
        #endregion

        public DialogResult ShowDialog(Control parent)
        {
            // The handler is attached only while the dialog is open.
            this.m_DistoConnection.EnteredDistance += this.distanceEventHandler;
            this.m_DistoConnection.HorizontalDistance += this.distanceEventHandler;
            this.m_DistoConnection.SlopeDistance += this.distanceEventHandler;
            // The key configuration changes only when the connection reports ready and the device
            // type matches; the same check after the dialog restores the other configuration.
            if (this.m_DistoConnection.IsReady)
            {
                if (this.m_DistoConnection.DeviceType == DistoDeviceType.DistoPlus)
                    this.m_DistoConnection.DistoPlus.SetKeyConfig(DistoPlus5KeyCodes.DistanceMeter5, KeyConfigFlag.DefaultKeyConfig);
            }
            // OK is preset, so closing through the timer returns OK.
            this.DialogResult = DialogResult.OK;
            // Focus and select-all make the first keystroke replace the current value.
            this.textBox1.Focus();
            textBox1.SelectAll();
            DialogResult dr = FormHelper.ShowDialog(this, parent);
            // Detached after the modal call returns, so later measurements no longer write into
            // this form.
            this.m_DistoConnection.EnteredDistance -= this.distanceEventHandler;
            this.m_DistoConnection.HorizontalDistance -= this.distanceEventHandler;
            this.m_DistoConnection.SlopeDistance -= this.distanceEventHandler;
            if (this.m_DistoConnection.IsReady)
            {
                if (this.m_DistoConnection.DeviceType == DistoDeviceType.DistoPlus)
                    this.m_DistoConnection.DistoPlus.SetKeyConfig(DistoPlus5KeyCodes.DistanceMeter5, KeyConfigFlag.Key2onlyConfig);
            }
            return dr;
        }

        #region Properties
        public DistoConnection DistoConnection
        {
            get { return this.m_DistoConnection; }
            set { this.m_DistoConnection = value; }
        }
        #endregion

        #region Handler
        private void m_DistoConnection_Distance(object sender, DistoConnection.DistoDistanceEventArgs e)
        {
            // Text set from code leaves Modified false, so textBox1_TextChanged records it as
            // accepted without reformatting it.
            this.textBox1.Text = e.Distance.Distance.ToString();
            this.m_Timer.Enabled = true;
        }

        private void menuItem1_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Disabled before closing, so the timer fires only once per measurement.
            this.m_Timer.Enabled = false;
            this.Close();
        }
        #endregion

        private void textBox1_TextChanged(object sender, System.EventArgs e)
        {
            // Changes made from code, including the rewrites below, are only recorded as the
            // accepted text.
            if (!this.textBox1.Modified)
            {
                this.UnModified = this.textBox1.Text;
                return;
            }
            String textBoxData = this.textBox1.Text;
            if (textBoxData.Length > 0)
            {
                // Only the last "." is replaced, and only when the culture separator differs: with
                // "," as the separator, "2.5" becomes "2,5".
                int lastIndex = textBoxData.LastIndexOf(".");
                if (lastIndex != -1 && "." != System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
                {
                    textBoxData = textBoxData.Remove(lastIndex, 1);
                    textBoxData = textBoxData.Insert(lastIndex, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
                // A text made of the separator alone gets a leading zero, so "," becomes "0,".
                if (textBoxData.LastIndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) != -1 && textBoxData.Length == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length)
                {
                    textBoxData = "0" + textBoxData;
                }

                bool parsed = false;
                try
                {
                    // Only whether parsing succeeds matters; the parsed value is not kept.
                    double number = double.Parse(textBoxData);
                    parsed = true;
                }
                catch (Exception ex)
                {
                    ex.Equals(ex);
                }
                if (parsed)
                {
                    // When the text was rewritten, the caret keeps its place, except that a caret
                    // at the end follows the new end: "," with the caret at 1 becomes "0," with
                    // the caret at 2.
                    if (textBoxData != this.textBox1.Text)
                    {
                        int selectStart = this.textBox1.SelectionStart;
                        if (selectStart == this.textBox1.Text.Length)
                            selectStart = textBoxData.Length;
                        int selectLenth = this.textBox1.SelectionLength;
                        this.textBox1.Text = textBoxData;
                        this.textBox1.SelectionStart = selectStart;
                        this.textBox1.SelectionLength = selectLenth;
                    }
                }
                else
                {
                    // Unparsable input is rolled back to UnModified, with the caret clamped to its
                    // length: typing x after "2,5" restores "2,5" with the caret at 3.
                    int selectStart = this.textBox1.SelectionStart;
                    if (selectStart == this.textBox1.Text.Length)
                        selectStart = this.UnModified.Length;
                    if (selectStart > this.UnModified.Length)
                        selectStart = this.UnModified.Length;
                    this.textBox1.Text = this.UnModified;
                    this.textBox1.SelectionStart = selectStart;
                }
            }
            // Empty text skips the checks and is accepted as it is.
            this.UnModified = this.textBox1.Text;
        }

        public String WallHeight
        {
            // Returns the raw text; callers parse it themselves.
            get { return this.textBox1.Text; }
            set { this.textBox1.Text = value; }
        }
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }
    }
}
