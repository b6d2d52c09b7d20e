/*
 * Draws a clickable button from an image, with an optional second image shown while pressed. The
 * pressed state follows the space key or a left mouse drag with capture. The Pressed setter
 * recolors the background, invalidates and, unless CallUpdate is off, repaints at once. Releasing
 * space raises Click directly, while mouse clicks come from Control's own handling. Painting draws
 * only the down image while pressed and one is set; otherwise it draws a one-pixel black border
 * and then the normal image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Resources;
using System.Runtime.Versioning;

namespace PlusDraw
{
       public class PictureButton: Control
       {
	       	private bool m_CallUpdate = true;
			private Pen m_BorderPen;
			private bool m_Pressed = false;
			private Image m_Image;
	        private Image m_DownImage;
	        private PictureBoxSizeMode m_SizeMode;

		public PictureButton()
		{
			m_BorderPen = new Pen( Color.Black );
			BackColor = SystemColors.Control;
			SizeMode = PictureBoxSizeMode.Normal;
			this.Width = 72;
			this.Height = 20;
		}

		public Image Image
		{
			get{return m_Image;}
			set{m_Image = value;}
		}

		public Image DownImage
		{
			get { return m_DownImage; }
			set { m_DownImage = value; }
		}

		public PictureBoxSizeMode SizeMode
		{
			get{return m_SizeMode;}
			set{m_SizeMode = value;}
		}

		protected bool CallUpdate
		{
			get{return m_CallUpdate;}
			set{m_CallUpdate = value;}
		}

		protected bool Pressed
		{
			get{return m_Pressed;}
			set
			{
				// Only a change repaints, and the dark background is used only when there is no
				// down image.
				if( value != m_Pressed )
				{
					m_Pressed = value;
					if (m_Pressed)
					{
                        if (m_DownImage == null)
                        {
                            BackColor = SystemColors.ControlDarkDark;
                        }
					}
					else
					{
						BackColor = SystemColors.Control;
					}
					Invalidate();
					if( CallUpdate )
					{
						Update();
					}
				}
			}
		}


		#region Overridden Methods

		protected override void OnKeyDown( KeyEventArgs e )
		{
			if( e.KeyCode == Keys.Space )
			{
				Pressed = true;
				e.Handled = true;
			}

			base.OnKeyDown(e);
		}

		protected override void OnKeyUp( KeyEventArgs e )
		{
			if( e.KeyCode == Keys.Space )
			{
				Pressed = false;
			    OnClick(EventArgs.Empty);
				e.Handled = true;
			}

			base.OnKeyUp (e);
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				// Capture keeps mouse events coming after the pointer leaves, so OnMouseMove can
				// drop the pressed look.
				Focus();
				Capture = true;
				Pressed = true;
			}
			base.OnMouseDown (e);
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			if( Capture && e.Button == MouseButtons.Left )
			{
				// Updates are deferred while dragging, so crossing the edge repaints through
				// invalidation instead of a synchronous paint on each move. The pressed state
				// follows whether the pointer is inside.
				CallUpdate = false;
				if( ClientRectangle.Contains( e.X, e.Y ) )
				{
					Pressed = true;
				}
				else
				{
					Pressed = false;
				}
				CallUpdate = true;
			}
			base.OnMouseMove (e);
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				Capture = false;
				Pressed = false;
			}
			base.OnMouseUp (e);
		}

		/// <summary>
		/// Teal pixels are drawn transparent. Normal, StretchImage and CenterImage all draw the
		/// whole image scaled to the client rectangle, and AutoSize draws nothing.
		/// </summary>
		public void PaintImage(Image image, Graphics graphics)
		{
			switch (m_SizeMode)
			{
				case PictureBoxSizeMode.Normal:
					ImageAttributes imageAttributes = new ImageAttributes();
					imageAttributes.SetColorKey(Color.Teal, Color.Teal);
					graphics.DrawImage(image, ClientRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
					break;
				case PictureBoxSizeMode.StretchImage:
					ImageAttributes imageAttributes3 = new ImageAttributes();
					imageAttributes3.SetColorKey(Color.Teal, Color.Teal);
					graphics.DrawImage(image, ClientRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes3);
					break;
				case PictureBoxSizeMode.AutoSize:
					break;
				case PictureBoxSizeMode.CenterImage:
					ImageAttributes imageAttributes4 = new ImageAttributes();
					imageAttributes4.SetColorKey(Color.Teal, Color.Teal);
					graphics.DrawImage(image, ClientRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes4);
					break;
			}
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint (e);

	        if (Pressed && DownImage != null)
                PaintImage(this.DownImage, e.Graphics);
			else
			{
				// Width-1 and Height-1 keep the right and bottom edges of the pen inside the
				// client area.
				Rectangle rect = new Rectangle( 0, 0, this.Width-1, this.Height-1 );
				e.Graphics.DrawRectangle( m_BorderPen, rect );
				if (m_Image != null)
                    PaintImage(this.m_Image, e.Graphics);
			}
		}

		#endregion
	}
}
