/*
 * Shows the active document's pages in a list box and lets the user add, insert, delete and move
 * them, changing the list box and the document's Pages collection in step. ShowDialog refills the
 * list from the document on every call and selects SelectedPage. From then on, the list box's
 * selection handler keeps SelectedPage matched to the highlighted item, and the SelectedPage
 * setter raises SelectedPageChanged. Each button handler edits both collections, reselects an item
 * and then raises its own event, so a listener that tracks the selection usually hears
 * SelectedPageChanged before PageAdded. The move handlers detach the selection handler while
 * taking the page out of the list and reselecting it, so a moved page stays SelectedPage. The
 * Cancel menu item closes without choosing; the title bar's ok closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Apex.CF;
using Apex.DOM;

namespace PlusDraw
{
	public class DocumentPage : System.Windows.Forms.Form
	{
		#region Windows
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.PictureBox pictureBox_Page;
        private PictureButton button_Add;
        private PictureButton button_Delete;
        private PictureButton button_Insert;
        private PictureButton button_Up;
        private PictureButton button_Down;
        #endregion

        #region Page Manage
        /// <summary>
        /// Event data carrying the one page an event is about; the page is fixed when the arguments
        /// are built and cannot be changed afterwards.
        /// </summary>
        public class PageEventArgs : System.EventArgs
        {
            private Apex.DOM.Page m_Page;
            public Apex.DOM.Page Page { get { return m_Page; } }
            public PageEventArgs(Apex.DOM.Page page) { m_Page = page; }
        }
        /// <summary> The delegate for the page events. </summary>
        public delegate void PageEvent(object sender, PageEventArgs e);

        /// <summary>
        /// Kept in a field so the move handlers can detach and reattach this exact delegate
        /// instance around their reselection; a new delegate would not match on removal.
        /// </summary>
        private System.EventHandler selectedHandler;

        /// <summary> The page has been added. </summary>
        private PageEvent m_PageAdded;
        /// <summary> The page has been inserted. </summary>
        private PageEvent m_PageInserted;
        /// <summary> The page has been removed. </summary>
        private PageEvent m_PageRemoved;
        /// <summary> The page has been moved. </summary>
        private PageEvent m_PageMovedUp;
        /// <summary> The page has been moved </summary>
        private PageEvent m_PageMovedDown;
        /// <summary> Notifies of the page changing. </summary>
        private PageEvent m_SelectedPageChanged;

        /// <summary>
        /// Notifies that the page has been added.
        /// </summary>
        public event PageEvent PageAdded
        {
            // Synchronized locks on this form during add and remove, so two subscribers arriving
            // at once cannot lose each other's delegate while the combined list is rebuilt; the
            // other events follow the same pattern.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_PageAdded = (PageEvent)System.Delegate.Combine(m_PageAdded, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_PageAdded = (PageEvent)System.Delegate.Remove(m_PageAdded, value); }
        }

        /// <summary>
        /// Notifies that the page has been inserted.
        /// </summary>
        public event PageEvent PageInserted
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_PageInserted = (PageEvent)System.Delegate.Combine(m_PageInserted, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_PageInserted = (PageEvent)System.Delegate.Remove(m_PageInserted, value); }
        }

        /// <summary>
        /// Notifies that the page has been removed.
        /// </summary>
        public event PageEvent PageRemoved
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_PageRemoved = (PageEvent)System.Delegate.Combine(m_PageRemoved, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_PageRemoved = (PageEvent)System.Delegate.Remove(m_PageRemoved, value); }
        }

        /// <summary>
        /// Notifies that the page has been moved.
        /// </summary>
        public event PageEvent PageMovedUp
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_PageMovedUp = (PageEvent)System.Delegate.Combine(m_PageMovedUp, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_PageMovedUp = (PageEvent)System.Delegate.Remove(m_PageMovedUp, value); }
        }
        /// <summary>
        /// Raised only by button_Down_Click, after both the list box and the document have been
        /// reordered.
        /// </summary>
        public event PageEvent PageMovedDown
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_PageMovedDown = (PageEvent)System.Delegate.Combine(m_PageMovedDown, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_PageMovedDown = (PageEvent)System.Delegate.Remove(m_PageMovedDown, value); }
        }
        /// <summary>
        /// Notifies that the page has been changed.
        /// </summary>
        public event PageEvent SelectedPageChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_SelectedPageChanged = (PageEvent)System.Delegate.Combine(m_SelectedPageChanged, value); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_SelectedPageChanged = (PageEvent)System.Delegate.Remove(m_SelectedPageChanged, value); }
        }

        /// <summary>
        /// Null until a caller assigns it or the list box selection sets it through
        /// listBox1_SelectedIndexChanged.
        /// </summary>
        private Apex.DOM.Page m_SelectedPage = null;

        /// <summary>
        /// The selected page.
        /// </summary>
        public Apex.DOM.Page SelectedPage
        {
            get { return m_SelectedPage; }
            // The page is stored first, then copied into the list box only while the form is
            // shown; SelectedPageChanged is raised on every assignment, including null or the same
            // page again.
            set
            {
                m_SelectedPage = value;
                if (this.Visible)
                    listBox1.SelectedItem = value;
                if (m_SelectedPageChanged != null)
                    m_SelectedPageChanged(this, new PageEventArgs(m_SelectedPage));
            }
        }
        #endregion
        #region Constructor
		public DocumentPage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // The picture buttons are built after InitializeComponent, in one column at x 187
            // beside the list box, each with a normal and a pressed image read from embedded
            // resources; Up and Down are 30 pixels high, the others 25.
            this.button_Add = new PictureButton();
            this.button_Add.Location = new System.Drawing.Point(187, 58);
            this.button_Add.Size = new System.Drawing.Size(25, 25);
            this.Controls.Add(this.button_Add);
            this.button_Add.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Images.Add_Up.bmp"));
            this.button_Add.DownImage = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Images.Add_Down.bmp"));

            this.button_Delete = new PictureButton();
            this.button_Delete.Location = new System.Drawing.Point(187, 87);
            this.button_Delete.Size = new System.Drawing.Size(25, 25);
            this.Controls.Add(this.button_Delete);
            this.button_Delete.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Images.Delete_Up.bmp"));
            this.button_Delete.DownImage = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Images.Delete_Down.bmp"));

            this.button_Insert = new PictureButton();
            this.button_Insert.Location = new System.Drawing.Point(187, 116);
            this.button_Insert.Size = new System.Drawing.Size(25, 25);
            this.Controls.Add(this.button_Insert);
            this.button_Insert.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Images.Insert_Up.bmp"));
            this.button_Insert.DownImage = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Images.Insert_Down.bmp"));

            this.button_Up = new PictureButton();
            this.button_Up.Location = new System.Drawing.Point(187, 148);
            this.button_Up.Size = new System.Drawing.Size(25, 30);
            this.Controls.Add(this.button_Up);
            this.button_Up.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Images.Up_Up.bmp"));
            this.button_Up.DownImage = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Images.Up_Down.bmp"));

            this.button_Down = new PictureButton();
            this.button_Down.Location = new System.Drawing.Point(187, 182);
            this.button_Down.Size = new System.Drawing.Size(25, 30);
            this.Controls.Add(this.button_Down);
            this.button_Down.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Images.Down_Up.bmp"));
            this.button_Down.DownImage = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Images.Down_Down.bmp"));

            this.button_Add.Click += new System.EventHandler(button_Add_Click);
            this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
            this.button_Insert.Click += new System.EventHandler(this.button_Insert_Click);
            this.button_Down.Click += new System.EventHandler(button_Down_Click);
            this.button_Up.Click += new System.EventHandler(button_Up_Click);

            this.selectedHandler = new System.EventHandler(listBox1_SelectedIndexChanged);

            // Hooked up last, after listBox1 exists, through the stored delegate so the later -=
            // and += in the move handlers match it.
            this.listBox1.SelectedIndexChanged += selectedHandler;
		}
        #endregion

        #region This Form Designer
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Nothing is released here beyond what the base form disposes.
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DocumentPage));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.pictureBox_Page = new System.Windows.Forms.PictureBox();
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.menuItem1.Text = "Cancel";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            this.listBox1.Location = new System.Drawing.Point(32, 56);
            this.listBox1.Size = new System.Drawing.Size(138, 156);
            this.pictureBox_Page.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Page.Image")));
            this.pictureBox_Page.Location = new System.Drawing.Point(32, 8);
            this.pictureBox_Page.Size = new System.Drawing.Size(40, 40);
            this.pictureBox_Page.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Controls.Add(this.pictureBox_Page);
            this.Controls.Add(this.listBox1);
            this.Menu = this.mainMenu1;
            this.Text = "DocumentPage";
        }
        #endregion
		#endregion

        public DialogResult ShowDialog(Control parent)
        {
            // The list is cleared and refilled on every call, so pages added or removed elsewhere
            // in the document appear the next time the dialog opens.
            this.listBox1.Items.Clear();
            Document document = Apex.DOM.Application.theApp.ActiveDocument;
            foreach (Page page in document.Pages)
            {
                this.listBox1.Items.Add(page);
            }
            // OK is preset as the result the dialog returns when it is closed.
            this.DialogResult = DialogResult.OK;
            // When the stored page is in the list, selecting it fires the selection handler, which
            // writes it back through SelectedPage and raises SelectedPageChanged; the form is not
            // yet visible, so that setter leaves the list box alone. A null page or one not in the
            // document leaves nothing selected.
            this.listBox1.SelectedItem = this.SelectedPage;
            return FormHelper.ShowDialog(this, parent);
        }

        #region Page Manage
        /// <summary>
        /// 添加页面
        /// </summary>
		private void button_Add_Click(object sender, System.EventArgs e)
		{
			// The new page copies the units of page 0, so the document must already hold at least
			// one page.
			Document document = Apex.DOM.Application.theApp.ActiveDocument;
            TelleZo.LinearUnits units = document.Pages[0].WorldStandardUnits;
            Page page = document.Pages.Add();
            page.WorldStandardUnits = units;
            // The name is the page count after adding: with 3 pages already, the new one is named
            // "4", or the next number no page has yet.
            page.Name = FreeName(document, document.Pages.Count);
            // Items.Add returns the new item's index; selecting it runs the selection handler, so
            // SelectedPage becomes the new page and SelectedPageChanged fires before PageAdded.
            this.listBox1.SelectedIndex = this.listBox1.Items.Add(page);
            if (m_PageAdded != null)
                m_PageAdded(this, new PageEventArgs(page));
		}

        /// <summary>
        /// 删除页面
        /// </summary>
        private void button_Delete_Click(object sender, System.EventArgs e)
        {
            // Deleting needs at least two pages and a selection; otherwise, including when nothing
            // is selected, the message below is shown and nothing changes.
            if (listBox1.Items.Count > 1 && listBox1.SelectedIndex >= 0 && listBox1.SelectedIndex < listBox1.Items.Count)
            {
                // The position of the item before the deleted one is taken before removal.
                // Example: deleting the item at 2 later selects the item at 1; deleting the item
                // at 0 gives -1, clamped below to 0, which selects the page that followed it.
                // The document goes first: taking the item out of the list clears SelectedPage.
                int index = this.listBox1.Items.IndexOf(this.SelectedPage) - 1;
                Document document = Apex.DOM.Application.theApp.ActiveDocument;
                document.Pages.Remove(this.SelectedPage);
                this.listBox1.Items.Remove(this.SelectedPage);
                if (index < 0)
                    index = 0;
                // Reselecting runs the selection handler, so by the time PageRemoved is raised,
                // SelectedPage, and with it the event's page, is the newly selected neighbour.
                this.listBox1.SelectedIndex = index;
                if (m_PageRemoved != null)
                    m_PageRemoved(this, new PageEventArgs(this.SelectedPage));
            }
            else
            {
                MessageBox.Show("Can't remove the last page.");
            }
        }

        /// <summary>
        /// 插入页面
        /// </summary>
        private void button_Insert_Click(object sender, System.EventArgs e)
        {
            // Inserting needs a selection; the new page goes in front of the selected one, at the
            // same index in the document and in the list box.
            if (listBox1.SelectedIndex >= 0 && listBox1.SelectedIndex < listBox1.Items.Count)
            {
                Document document = Apex.DOM.Application.theApp.ActiveDocument;
                TelleZo.LinearUnits units = document.Pages[0].WorldStandardUnits;
                // The name is the page count plus one, taken before inserting: with 4 pages the
                // new one is named "5", or the next number no page has yet. Its units are copied
                // from page 0 as in button_Add_Click.
                Page page = document.Pages.Insert(listBox1.SelectedIndex, new Page(FreeName(document, document.Pages.Count + 1)));
                page.WorldStandardUnits = units;
                // index is the selected page's position before insertion; once the new page is
                // placed there, selecting index picks the new page rather than the one it pushed
                // down.
                int index = this.listBox1.Items.IndexOf(this.SelectedPage);
                this.listBox1.Items.Insert(listBox1.SelectedIndex, page);
                this.listBox1.SelectedIndex = index;
                // Mono's list box keeps the selected index through the insert, so the handler
                // above may not run; the new page is made SelectedPage here as well.
                this.SelectedPage = page;
                if (m_PageInserted != null)
                    m_PageInserted(this, new PageEventArgs(page));
            }
        }

        /// <summary>
        /// 下移页面
        /// </summary>
        private void button_Down_Click(object sender, System.EventArgs e)
        {
            // Moving down needs at least two items and a selection that is not the last item.
            if (listBox1.Items.Count > 1 && this.listBox1.SelectedIndex >= 0 && this.listBox1.SelectedIndex + 1 != this.listBox1.Items.Count)
            {
                int index = this.listBox1.SelectedIndex;
                // The selection handler is detached while removing and reselecting, so
                // SelectedPage is not reassigned and SelectedPageChanged is not raised for a page
                // that is only changing position.
                this.listBox1.SelectedIndexChanged -= this.selectedHandler;
                // The page is removed and reinserted one place later. Example: A, B, C with B at 1
                // becomes A, C and then A, C, B.
                this.listBox1.Items.Remove(this.SelectedPage);
                this.listBox1.Items.Insert(index + 1, this.SelectedPage);
                this.listBox1.SelectedIndex = index + 1;
                this.listBox1.SelectedIndexChanged += this.selectedHandler;
                Document document = Apex.DOM.Application.theApp.ActiveDocument;
                // The document's Pages get the same remove-then-insert, so both orders stay equal;
                // the insert index is counted after the removal.
                document.Pages.Remove(this.SelectedPage);
                document.Pages.Insert(index + 1, this.SelectedPage);
                if (m_PageMovedDown != null)
                    m_PageMovedDown(this, new PageEventArgs(this.SelectedPage));
            }
        }

        /// <summary>
        /// 上移页面
        /// </summary>
        private void button_Up_Click(object sender, System.EventArgs e)
        {
            // Moving up needs a selection past the first item, so index - 1 is never negative. The
            // steps mirror button_Down_Click: A, B, C with B at 1 becomes B, A, C.
            if (listBox1.Items.Count > 1 && this.listBox1.SelectedIndex > 0)
            {
                int index = this.listBox1.SelectedIndex;
                this.listBox1.SelectedIndexChanged -= this.selectedHandler;
                this.listBox1.Items.Remove(this.SelectedPage);
                this.listBox1.Items.Insert(index - 1, this.SelectedPage);
                this.listBox1.SelectedIndex = index - 1;
                this.listBox1.SelectedIndexChanged += this.selectedHandler;
                Document document = Apex.DOM.Application.theApp.ActiveDocument;
                document.Pages.Remove(this.SelectedPage);
                document.Pages.Insert(index - 1, this.SelectedPage);
                if (m_PageMovedUp != null)
                    m_PageMovedUp(this, new PageEventArgs(this.SelectedPage));
            }
        }

        /// <summary>
        /// The number from n on that no page of the document is named yet, as text.
        /// </summary>
        private static string FreeName(Document document, int n)
        {
            foreach (Page page in document.Pages)
                if (page.Name == n.ToString())
                    return FreeName(document, n + 1);
            return n.ToString();
        }
        #endregion
        #region DoEvent

        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A cleared selection gives a null SelectedItem, so SelectedPage becomes null; every
            // item added to the list by this form is a Page, so the cast holds.
            this.SelectedPage = (Page)this.listBox1.SelectedItem;
        }
        #endregion 
    }
}
