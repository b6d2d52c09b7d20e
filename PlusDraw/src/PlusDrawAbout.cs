/*
 * Shows an about dialog. The constructor lets InitializeComponent lay out fixed labels, a resource
 * picture, a read-only multiline credits box and a menu whose one item is blank and disabled. It
 * then overwrites the version label and credits text. ShowDialog(Control) presets an OK result and
 * hands the form and its parent to FormHelper.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Apex.CF;

namespace PlusDraw
{
	/// <summary>
	/// Summary description for PlusDrawAbout.
	/// </summary>
	public class PlusDrawAbout : System.Windows.Forms.Form
	{
		/// <summary>
		/// Uses CRLF breaks so the multiline credits box shows one entry per line, with blank lines
		/// between groups.
		/// </summary>
		private const string Credits = 
			"Development Team:\r\n" +
			"Alex Sample, Bo Tester, Chris Example\r\n" +
			"\r\n" +
			"Quality Assurance:\r\n" +
			"Dana Placeholder, Eli Mockup, Fran Sampler\r\n" +
			"\r\n" +
			"Art & Documentation:\r\n" +
			"Gale Drafter\r\n" +
			"\r\n" +
			"Concept & Design:\r\n" +
			"Harper Q. Designer, Jules Planner\r\n";
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Only this label and the credits box change after construction, and the other controls
		/// keep their designer values.
		/// </summary>
		private System.Windows.Forms.Label label_Version;
		private System.Windows.Forms.TextBox textBox_Credits;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label12;

		public PlusDrawAbout()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// Replaces the designer placeholder with the running assembly's four-part version, so
			// the dialog follows the build.
			label_Version.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			textBox_Credits.Text = Credits;
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{

			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PlusDrawAbout));
			textBox_Credits = new System.Windows.Forms.TextBox();
			label1 = new System.Windows.Forms.Label();
			label_Version = new System.Windows.Forms.Label();
			mainMenu1 = new System.Windows.Forms.MainMenu();
			menuItem1 = new System.Windows.Forms.MenuItem();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			pictureBox1 = new System.Windows.Forms.PictureBox();
			label5 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			label7 = new System.Windows.Forms.Label();
			label8 = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			label11 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label12 = new System.Windows.Forms.Label();
			textBox_Credits.AcceptsReturn = true;
			textBox_Credits.BackColor = System.Drawing.Color.White;
			textBox_Credits.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			textBox_Credits.Location = new System.Drawing.Point(16, 186);
			textBox_Credits.Multiline = true;
			textBox_Credits.ReadOnly = true;
			textBox_Credits.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			textBox_Credits.Size = new System.Drawing.Size(208, 80);
			textBox_Credits.Text = "";
			label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			label1.Location = new System.Drawing.Point(32, 0);
			label1.Size = new System.Drawing.Size(176, 16);
			label1.Text = "PlusDraw™ ";
			label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			label_Version.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label_Version.Location = new System.Drawing.Point(144, 16);
			label_Version.Size = new System.Drawing.Size(64, 16);
			label_Version.Text = "3.00.00.00";
			label_Version.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			mainMenu1.MenuItems.Add(menuItem1);
			menuItem1.Enabled = false;
			menuItem1.Text = "";
			label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label3.Location = new System.Drawing.Point(64, 32);
			label3.Size = new System.Drawing.Size(168, 16);
			label3.Text = "©2004 Harper Q. Designer, dba";
			label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label4.Location = new System.Drawing.Point(64, 48);
			label4.Size = new System.Drawing.Size(168, 16);
			label4.Text = "Sample Holdings Co.";
			label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			pictureBox1.Location = new System.Drawing.Point(8, 40);
			pictureBox1.Size = new System.Drawing.Size(56, 56);
			pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label5.Location = new System.Drawing.Point(64, 78);
			label5.Size = new System.Drawing.Size(168, 14);
			label5.Text = "100 Example Street, Unit 1";
			label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label6.Location = new System.Drawing.Point(64, 92);
			label6.Size = new System.Drawing.Size(168, 14);
			label6.Text = "Sampletown, ST 00000";
			label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label7.Location = new System.Drawing.Point(32, 128);
			label7.Size = new System.Drawing.Size(200, 14);
			label7.Text = "Tel: 555-0100";
			label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label8.Location = new System.Drawing.Point(32, 142);
			label8.Size = new System.Drawing.Size(200, 14);
			label8.Text = "Fax: 555-0101";
			label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label9.Location = new System.Drawing.Point(32, 156);
			label9.Size = new System.Drawing.Size(200, 14);
			label9.Text = "info@vendor.example";
			label10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label10.Location = new System.Drawing.Point(32, 170);
			label10.Size = new System.Drawing.Size(200, 14);
			label10.Text = "http://www.vendor.example";
			label11.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label11.Location = new System.Drawing.Point(64, 64);
			label11.Size = new System.Drawing.Size(160, 14);
			label11.Text = "Example Labs";
			label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label2.Location = new System.Drawing.Point(24, 16);
			label2.Size = new System.Drawing.Size(128, 16);
			label2.Text = "Demonstration Version: ";
			label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			label12.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular);
			label12.Location = new System.Drawing.Point(32, 114);
			label12.Size = new System.Drawing.Size(200, 14);
			label12.Text = "For info on our full-featured software:";
			this.Controls.Add(label12);
			this.Controls.Add(label11);
			this.Controls.Add(label10);
			this.Controls.Add(label9);
			this.Controls.Add(label8);
			this.Controls.Add(label7);
			this.Controls.Add(label6);
			this.Controls.Add(label5);
			this.Controls.Add(pictureBox1);
			this.Controls.Add(label4);
			this.Controls.Add(label3);
			this.Controls.Add(label_Version);
			this.Controls.Add(label2);
			this.Controls.Add(label1);
			this.Controls.Add(textBox_Credits);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular);
			this.Menu = mainMenu1;
			this.Text = "PlusDrawAbout";
		}
		#endregion

		/// <summary>
		/// Presets DialogResult to OK before showing, then returns whatever FormHelper.ShowDialog
		/// returns for this form and parent.
		/// </summary>
		public DialogResult ShowDialog(System.Windows.Forms.Control parent)
		{
			this.DialogResult = DialogResult.OK;
			return FormHelper.ShowDialog(this, parent);
		}
	}
}
