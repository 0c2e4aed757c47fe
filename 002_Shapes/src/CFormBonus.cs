/*
 * Shows a small borderless, topmost form that blinks a text message. A timer created in
 * InitializeComponent ticks every 500 ms, and each tick flips m_bDisplay: one tick draws the text
 * centred with a one-pixel frame, the next invalidates the inner area so the following repaint
 * wipes the text. The text and both colours come from the constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Shapes
{
	/// <summary>
	/// Summary description for CFormBonus.
	/// </summary>
	public class CFormBonus : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer m_timerBonus;
		/// <summary>
		/// Starts true in the constructor, so the first tick draws and the second erases.
		/// </summary>
		bool m_bDisplay;
		string m_strText;

		public CFormBonus(string strText, Color colText, Color colBkgrnd)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.BackColor = colBkgrnd;
			this.ForeColor = colText;
			m_bDisplay = true;
			m_strText = strText;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_timerBonus = new System.Windows.Forms.Timer(this.components);
			this.m_timerBonus.Enabled = true;
			this.m_timerBonus.Interval = 500;
			this.m_timerBonus.Tick += new System.EventHandler(this.TimerOnTick);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(120, 24);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFormBonus";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.TopMost = true;
		}
		#endregion

		private void TimerOnTick(Object obj, EventArgs ea)
		{
			// Inner area inset by 2 pixels per side; for the 120x24 client size it is (2, 2, 116,
			// 20).
			Rectangle rectCtrl = new Rectangle(ClientRectangle.X + 2, ClientRectangle.Y + 2, 
				ClientRectangle.Width - 4, ClientRectangle.Height - 4);

			if (m_bDisplay)
			{
				Font font = new Font("Arial", 12);
				Brush brush = new SolidBrush(this.ForeColor);

				StringFormat format = new StringFormat();
				format.Alignment = format.LineAlignment = StringAlignment.Center;

				// Drawing goes through CreateGraphics outside a Paint handler, so any repaint
				// erases it, which is what the erase tick relies on.
				Graphics graphics = CreateGraphics();
				graphics.DrawString(m_strText, font, brush, rectCtrl, format);
				Pen pen = new Pen(this.ForeColor, 1);
				// Width and height are reduced by 1 because DrawRectangle covers width + 1 pixels,
				// which keeps the right and bottom edges inside the client area.
				Rectangle rect = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y,
					this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
				graphics.DrawRectangle(pen, rect);

				pen.Dispose();
				graphics.Dispose();
				format.Dispose();
				brush.Dispose();
				font.Dispose();
			}
			else
			{
				// Only the inset area is invalidated, so the frame drawn on the outer pixels stays
				// visible between blinks.
				Invalidate(rectCtrl);
			}
			m_bDisplay = !m_bDisplay;
		}

	}
}
