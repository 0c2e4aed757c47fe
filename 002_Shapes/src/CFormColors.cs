/*
 * Lets the user pick a background colour and five shape colours. The constructor loads the stored
 * values from COptions into six fields and paints each value as the back colour of a bordered
 * label. Each colour button goes through ChooseColor, which updates one field and its label when
 * the ColorDialog returns OK. The OK handler writes all six fields back through COptions and calls
 * SaveColors. Cancel closes through its DialogResult, so picks made before it are not saved.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Shapes
{
	/// <summary>
	/// Summary description for CFormColors.
	/// </summary>
	public class CFormColors : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.GroupBox m_grpColors;
		private System.Windows.Forms.Button m_btnShp5;
		private System.Windows.Forms.Button m_btnShp4;
		private System.Windows.Forms.Label m_lblShp3;
		private System.Windows.Forms.Button m_btnShp3;
		private System.Windows.Forms.Label m_lblShp2;
		private System.Windows.Forms.Button m_btnShp2;
		private System.Windows.Forms.Label m_lblShp1;
		private System.Windows.Forms.Button m_btnShp1;
		private System.Windows.Forms.Label m_lblBkgrnd;
		private System.Windows.Forms.Button m_btnBkgrnd;
		private System.Windows.Forms.Label m_lblShp5;
		private System.Windows.Forms.Label m_lblShp4;

		/// <summary>
		/// Working copies of the colours; they change through ChooseColor or the property setters
		/// and are stored only when OK is clicked.
		/// </summary>
		private System.Drawing.Color m_colorBkgrnd;
		private System.Drawing.Color m_colorShp1;
		private System.Drawing.Color m_colorShp2;
		private System.Drawing.Color m_colorShp3;
		private System.Drawing.Color m_colorShp4;
		private System.Drawing.Color m_colorShp5;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CFormColors()
		{
			// Required for Windows Form Designer support.
			InitializeComponent();

			// Must run after InitializeComponent, because it sets BackColor on labels that are
			// created there.
			InitColors();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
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
			this.m_grpColors = new System.Windows.Forms.GroupBox();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_lblShp5 = new System.Windows.Forms.Label();
			this.m_btnShp5 = new System.Windows.Forms.Button();
			this.m_lblShp4 = new System.Windows.Forms.Label();
			this.m_btnShp4 = new System.Windows.Forms.Button();
			this.m_lblShp3 = new System.Windows.Forms.Label();
			this.m_btnShp3 = new System.Windows.Forms.Button();
			this.m_lblShp2 = new System.Windows.Forms.Label();
			this.m_btnShp2 = new System.Windows.Forms.Button();
			this.m_lblShp1 = new System.Windows.Forms.Label();
			this.m_btnShp1 = new System.Windows.Forms.Button();
			this.m_lblBkgrnd = new System.Windows.Forms.Label();
			this.m_btnBkgrnd = new System.Windows.Forms.Button();
			this.m_grpColors.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_grpColors
			// 
			this.m_grpColors.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.m_lblShp5,
																					   this.m_btnShp5,
																					   this.m_lblShp4,
																					   this.m_btnShp4,
																					   this.m_lblShp3,
																					   this.m_btnShp3,
																					   this.m_lblShp2,
																					   this.m_btnShp2,
																					   this.m_lblShp1,
																					   this.m_btnShp1,
																					   this.m_lblBkgrnd,
																					   this.m_btnBkgrnd});
			this.m_grpColors.Location = new System.Drawing.Point(8, 8);
			this.m_grpColors.Name = "m_grpColors";
			this.m_grpColors.Size = new System.Drawing.Size(264, 224);
			this.m_grpColors.TabIndex = 14;
			this.m_grpColors.TabStop = false;
			this.m_grpColors.Text = "Choose a color:";
			// 
			// m_btnOk
			// 
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.Location = new System.Drawing.Point(64, 248);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.TabIndex = 2;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(144, 248);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 3;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_lblShp5
			// 
			this.m_lblShp5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_lblShp5.Location = new System.Drawing.Point(104, 184);
			this.m_lblShp5.Name = "m_lblShp5";
			this.m_lblShp5.Size = new System.Drawing.Size(144, 24);
			this.m_lblShp5.TabIndex = 25;
			// 
			// m_btnShp5
			// 
			this.m_btnShp5.Location = new System.Drawing.Point(16, 184);
			this.m_btnShp5.Name = "m_btnShp5";
			this.m_btnShp5.TabIndex = 24;
			this.m_btnShp5.Text = "Shape #5";
			this.m_btnShp5.Click += new System.EventHandler(this.m_btnShp5_Click);
			// 
			// m_lblShp4
			// 
			this.m_lblShp4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_lblShp4.Location = new System.Drawing.Point(104, 152);
			this.m_lblShp4.Name = "m_lblShp4";
			this.m_lblShp4.Size = new System.Drawing.Size(144, 24);
			this.m_lblShp4.TabIndex = 23;
			// 
			// m_btnShp4
			// 
			this.m_btnShp4.Location = new System.Drawing.Point(16, 152);
			this.m_btnShp4.Name = "m_btnShp4";
			this.m_btnShp4.TabIndex = 22;
			this.m_btnShp4.Text = "Shape #4";
			this.m_btnShp4.Click += new System.EventHandler(this.m_btnShp4_Click);
			// 
			// m_lblShp3
			// 
			this.m_lblShp3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_lblShp3.Location = new System.Drawing.Point(104, 120);
			this.m_lblShp3.Name = "m_lblShp3";
			this.m_lblShp3.Size = new System.Drawing.Size(144, 24);
			this.m_lblShp3.TabIndex = 21;
			// 
			// m_btnShp3
			// 
			this.m_btnShp3.Location = new System.Drawing.Point(16, 120);
			this.m_btnShp3.Name = "m_btnShp3";
			this.m_btnShp3.TabIndex = 20;
			this.m_btnShp3.Text = "Shape #3";
			this.m_btnShp3.Click += new System.EventHandler(this.m_btnShp3_Click);
			// 
			// m_lblShp2
			// 
			this.m_lblShp2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_lblShp2.Location = new System.Drawing.Point(104, 88);
			this.m_lblShp2.Name = "m_lblShp2";
			this.m_lblShp2.Size = new System.Drawing.Size(144, 24);
			this.m_lblShp2.TabIndex = 19;
			// 
			// m_btnShp2
			// 
			this.m_btnShp2.Location = new System.Drawing.Point(16, 88);
			this.m_btnShp2.Name = "m_btnShp2";
			this.m_btnShp2.TabIndex = 18;
			this.m_btnShp2.Text = "Shape #2";
			this.m_btnShp2.Click += new System.EventHandler(this.m_btnShp2_Click);
			// 
			// m_lblShp1
			// 
			this.m_lblShp1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_lblShp1.Location = new System.Drawing.Point(104, 56);
			this.m_lblShp1.Name = "m_lblShp1";
			this.m_lblShp1.Size = new System.Drawing.Size(144, 24);
			this.m_lblShp1.TabIndex = 17;
			// 
			// m_btnShp1
			// 
			this.m_btnShp1.Location = new System.Drawing.Point(16, 56);
			this.m_btnShp1.Name = "m_btnShp1";
			this.m_btnShp1.TabIndex = 16;
			this.m_btnShp1.Text = "Shape #1";
			this.m_btnShp1.Click += new System.EventHandler(this.m_btnShp1_Click);
			// 
			// m_lblBkgrnd
			// 
			this.m_lblBkgrnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_lblBkgrnd.Location = new System.Drawing.Point(104, 24);
			this.m_lblBkgrnd.Name = "m_lblBkgrnd";
			this.m_lblBkgrnd.Size = new System.Drawing.Size(144, 24);
			this.m_lblBkgrnd.TabIndex = 15;
			// 
			// m_btnBkgrnd
			// 
			this.m_btnBkgrnd.Location = new System.Drawing.Point(16, 24);
			this.m_btnBkgrnd.Name = "m_btnBkgrnd";
			this.m_btnBkgrnd.TabIndex = 14;
			this.m_btnBkgrnd.Text = "Background";
			this.m_btnBkgrnd.Click += new System.EventHandler(this.m_btnBkgrnd_Click);
			// 
			// CFormColors
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(282, 279);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_grpColors,
																		  this.m_btnCancel,
																		  this.m_btnOk});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFormColors";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Colors";
			this.m_grpColors.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each handler pairs one label with its field, passed by ref so ChooseColor can write the
		/// new colour straight into that field.
		/// </summary>
		private void m_btnBkgrnd_Click(object sender, System.EventArgs e)
		{
			ChooseColor(m_lblBkgrnd, ref m_colorBkgrnd);
		}

		private void m_btnShp1_Click(object sender, System.EventArgs e)
		{
			ChooseColor(m_lblShp1, ref m_colorShp1);
		}

		private void m_btnShp2_Click(object sender, System.EventArgs e)
		{
			ChooseColor(m_lblShp2, ref m_colorShp2);
		}

		private void m_btnShp3_Click(object sender, System.EventArgs e)
		{
			ChooseColor(m_lblShp3, ref m_colorShp3);
		}
	
		private void m_btnShp4_Click(object sender, System.EventArgs e)
		{
			ChooseColor(m_lblShp4, ref m_colorShp4);
		}

		private void m_btnShp5_Click(object sender, System.EventArgs e)
		{
			ChooseColor(m_lblShp5, ref m_colorShp5);
		}

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// Shape indices 0 to 4 map to Shape #1 to #5, the same mapping InitColors reads with.
			// Changing the order in only one place would swap colours on the next load.
			COptions options = new COptions();
			options.SetBkgrndColor(m_colorBkgrnd);
			options.SetShapeColor(0, m_colorShp1);
			options.SetShapeColor(1, m_colorShp2);
			options.SetShapeColor(2, m_colorShp3);
			options.SetShapeColor(3, m_colorShp4);
			options.SetShapeColor(4, m_colorShp5);
			options.SaveColors();
		}

		private void InitColors()
		{
			COptions options = new COptions();
			// Background
			m_colorBkgrnd = options.GetBkgrndColor();
			RefreshLabel(m_lblBkgrnd, m_colorBkgrnd);
			// Shape #1
			m_colorShp1 = options.GetShapeColor(0);
			RefreshLabel(m_lblShp1, m_colorShp1);
			// Shape #2
			m_colorShp2 = options.GetShapeColor(1);
			RefreshLabel(m_lblShp2, m_colorShp2);
			// Shape #3
			m_colorShp3 = options.GetShapeColor(2);
			RefreshLabel(m_lblShp3, m_colorShp3);
			// Shape #4
			m_colorShp4 = options.GetShapeColor(3);
			RefreshLabel(m_lblShp4, m_colorShp4);
			// Shape #5
			m_colorShp5 = options.GetShapeColor(4);
			RefreshLabel(m_lblShp5, m_colorShp5);
		}

		/// <summary>
		/// The label's BackColor is the colour swatch; Invalidate makes it repaint with the new
		/// colour.
		/// </summary>
		private void RefreshLabel(Label lbl, Color color)
		{
			lbl.BackColor = color;
			lbl.Invalidate();
		}

		/// <summary>
		/// colorToSet and the label are left unchanged when the dialog returns anything other than
		/// OK.
		/// </summary>
		private void ChooseColor(Label lbl, ref Color colorToSet)
		{
			ColorDialog clr = new ColorDialog();
			if (DialogResult.OK == clr.ShowDialog(this))
			{
				colorToSet = clr.Color;
				RefreshLabel(lbl, colorToSet);
			}
		}

		# region Properties

		/// <summary>
		/// These setters change only the field, not the swatch label. A value set here is stored
		/// only if OK is clicked afterwards.
		/// </summary>
		public Color ColorBkgrnd
		{
			get { return m_colorBkgrnd; }
			set { m_colorBkgrnd = value; }
		}

		public Color ColorShape1
		{
			get { return m_colorShp1; }
			set { m_colorShp1 = value; }
		}

		public Color ColorShape2
		{
			get { return m_colorShp2; }
			set { m_colorShp2 = value; }
		}

		public Color ColorShape3
		{
			get { return m_colorShp3; }
			set { m_colorShp3 = value; }
		}

		public Color ColorShape4
		{
			get { return m_colorShp4; }
			set { m_colorShp4 = value; }
		}

		public Color ColorShape5
		{
			get { return m_colorShp5; }
			set { m_colorShp5 = value; }
		}

		# endregion

	}
}
