/*
 * Lets the user pick one of eight shapes in a modal dialog and stores the choice through COptions.
 * The constructor builds the controls, then Init reads the stored shape and checks the matching
 * radio button. Each radio's Click handler updates m_shpType, and only the Ok handler compares it
 * with the stored value and saves it. The caller reads IsShapeTypeChanged after the dialog closes;
 * Cancel has no handler, so any picks made before it are dropped.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Shapes
{
	/// <summary>
	/// Summary description for CFormShapes.
	/// </summary>
	public class CFormShapes : System.Windows.Forms.Form
	{
        private System.Windows.Forms.GroupBox m_grpShp;
        private System.Windows.Forms.RadioButton m_radioCircle;
        private System.Windows.Forms.RadioButton m_radioSquare;
        private System.Windows.Forms.RadioButton m_radioStar;
        private System.Windows.Forms.RadioButton m_radioTriangle;
        private System.Windows.Forms.RadioButton m_radioX;
        private System.Windows.Forms.RadioButton m_radioDiamond;
        private System.Windows.Forms.RadioButton m_radioClepsydra;
        private System.Windows.Forms.RadioButton m_radioTorus;
        private System.Windows.Forms.PictureBox m_pictTorus;
        private System.Windows.Forms.PictureBox m_pictClepsydra;
        private System.Windows.Forms.PictureBox m_pictDiamond;
        private System.Windows.Forms.PictureBox m_pictX;
        private System.Windows.Forms.PictureBox m_pictTriangle;
        private System.Windows.Forms.PictureBox m_pictStar;
        private System.Windows.Forms.PictureBox m_pictSquare;
        private System.Windows.Forms.PictureBox m_pictCircle;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnCancel;

        /// <summary>
        /// Shape currently picked in the dialog; it starts as the stored shape and is written to
        /// storage only when Ok is pressed with a different value.
        /// </summary>
        private COptions.ShapeType m_shpType;
        /// <summary>
        /// Set true only by the Ok handler after a save and never cleared after construction, so a
        /// later showing of the same form instance still reports a change.
        /// </summary>
        private bool m_bShpTypeChanged;

		private System.ComponentModel.Container components = null;

		public CFormShapes()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Starts false so that opening and closing the dialog without a new pick reports no
            // change.
            m_bShpTypeChanged = false;

            // Runs after InitializeComponent because it sets Checked on radio buttons that
            // InitializeComponent creates.
            Init();
		}

        void Init()
        {
            COptions clOptions = new COptions();
            m_shpType = clOptions.GetShapeType();

            // A stored value that matches no case leaves every radio button unchecked, while
            // m_shpType still holds that value.
            switch (m_shpType)
            {
                case COptions.ShapeType.estCircle:
                    m_radioCircle.Checked = true;
                    break;
                case COptions.ShapeType.estSquare:
                    m_radioSquare.Checked = true;
                    break;
                case COptions.ShapeType.estStar:
                    m_radioStar.Checked = true;
                    break;
                case COptions.ShapeType.estTriangle:
                    m_radioTriangle.Checked = true;
                    break;
                case COptions.ShapeType.estX:
                    m_radioX.Checked = true;
                    break;
                case COptions.ShapeType.estDiamond:
                    m_radioDiamond.Checked = true;
                    break;
                case COptions.ShapeType.estClepsydra:
                    m_radioClepsydra.Checked = true;
                    break;
                // The m_radioTorus button stands for estHexagon, matching its Click handler below.
                case COptions.ShapeType.estHexagon:
                    m_radioTorus.Checked = true;
                    break;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the component container is released here; the base Form.Dispose handles the
			// controls.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// The radio handlers only record the pick; nothing is saved until Ok is pressed.
        /// </summary>
        private void m_radioCircle_Click(object sender, System.EventArgs e)
        {
            m_shpType = COptions.ShapeType.estCircle;
        }

        private void m_radioSquare_Click(object sender, System.EventArgs e)
        {
            m_shpType = COptions.ShapeType.estSquare;
        }

        private void m_radioStar_Click(object sender, System.EventArgs e)
        {
            m_shpType = COptions.ShapeType.estStar;
        }

        private void m_radioTriangle_Click(object sender, System.EventArgs e)
        {
            m_shpType = COptions.ShapeType.estTriangle;
        }

        private void m_radioX_Click(object sender, System.EventArgs e)
        {
            m_shpType = COptions.ShapeType.estX;
        }

        private void m_radioDiamond_Click(object sender, System.EventArgs e)
        {
            m_shpType = COptions.ShapeType.estDiamond;
        }

        private void m_radioClepsydra_Click(object sender, System.EventArgs e)
        {
            m_shpType = COptions.ShapeType.estClepsydra;
        }

        private void m_radioTorus_Click(object sender, System.EventArgs e)
        {
            m_shpType = COptions.ShapeType.estHexagon;
        }

        private void m_btnOk_Click(object sender, System.EventArgs e)
        {
            // The comparison uses a new COptions rather than the value read in Init; when the two
            // are equal, nothing is written and the flag stays false.
            COptions clOptions = new COptions();

            if (m_shpType != clOptions.GetShapeType())
            {
                m_bShpTypeChanged = true;
                // SaveShapeType takes no argument, so the new value is set on the same instance
                // before it is saved.
                clOptions.SetShapeType(m_shpType);

                clOptions.SaveShapeType();
            }
        }

        /// <summary>
        /// Meant to be read after the dialog closes: true only if Ok saved a shape that differed
        /// from the stored one.
        /// </summary>
        public bool IsShapeTypeChanged()
        {
            return (m_bShpTypeChanged);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CFormShapes));
            this.m_grpShp = new System.Windows.Forms.GroupBox();
            this.m_pictTorus = new System.Windows.Forms.PictureBox();
            this.m_pictClepsydra = new System.Windows.Forms.PictureBox();
            this.m_pictDiamond = new System.Windows.Forms.PictureBox();
            this.m_pictX = new System.Windows.Forms.PictureBox();
            this.m_pictTriangle = new System.Windows.Forms.PictureBox();
            this.m_pictStar = new System.Windows.Forms.PictureBox();
            this.m_pictSquare = new System.Windows.Forms.PictureBox();
            this.m_pictCircle = new System.Windows.Forms.PictureBox();
            this.m_radioTorus = new System.Windows.Forms.RadioButton();
            this.m_radioClepsydra = new System.Windows.Forms.RadioButton();
            this.m_radioDiamond = new System.Windows.Forms.RadioButton();
            this.m_radioX = new System.Windows.Forms.RadioButton();
            this.m_radioTriangle = new System.Windows.Forms.RadioButton();
            this.m_radioStar = new System.Windows.Forms.RadioButton();
            this.m_radioSquare = new System.Windows.Forms.RadioButton();
            this.m_radioCircle = new System.Windows.Forms.RadioButton();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_grpShp.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpShp
            // 
            this.m_grpShp.Controls.Add(this.m_pictTorus);
            this.m_grpShp.Controls.Add(this.m_pictClepsydra);
            this.m_grpShp.Controls.Add(this.m_pictDiamond);
            this.m_grpShp.Controls.Add(this.m_pictX);
            this.m_grpShp.Controls.Add(this.m_pictTriangle);
            this.m_grpShp.Controls.Add(this.m_pictStar);
            this.m_grpShp.Controls.Add(this.m_pictSquare);
            this.m_grpShp.Controls.Add(this.m_pictCircle);
            this.m_grpShp.Controls.Add(this.m_radioTorus);
            this.m_grpShp.Controls.Add(this.m_radioClepsydra);
            this.m_grpShp.Controls.Add(this.m_radioDiamond);
            this.m_grpShp.Controls.Add(this.m_radioX);
            this.m_grpShp.Controls.Add(this.m_radioTriangle);
            this.m_grpShp.Controls.Add(this.m_radioStar);
            this.m_grpShp.Controls.Add(this.m_radioSquare);
            this.m_grpShp.Controls.Add(this.m_radioCircle);
            this.m_grpShp.Location = new System.Drawing.Point(8, 16);
            this.m_grpShp.Name = "m_grpShp";
            this.m_grpShp.Size = new System.Drawing.Size(200, 128);
            this.m_grpShp.TabIndex = 1;
            this.m_grpShp.TabStop = false;
            this.m_grpShp.Text = "Choose a shape:";
            // 
            // m_pictTorus
            // 
            this.m_pictTorus.Image = ((System.Drawing.Image)(resources.GetObject("m_pictTorus.Image")));
            this.m_pictTorus.Location = new System.Drawing.Point(168, 98);
            this.m_pictTorus.Name = "m_pictTorus";
            this.m_pictTorus.Size = new System.Drawing.Size(16, 16);
            this.m_pictTorus.TabIndex = 16;
            this.m_pictTorus.TabStop = false;
            // 
            // m_pictClepsydra
            // 
            this.m_pictClepsydra.Image = ((System.Drawing.Image)(resources.GetObject("m_pictClepsydra.Image")));
            this.m_pictClepsydra.Location = new System.Drawing.Point(168, 74);
            this.m_pictClepsydra.Name = "m_pictClepsydra";
            this.m_pictClepsydra.Size = new System.Drawing.Size(16, 16);
            this.m_pictClepsydra.TabIndex = 15;
            this.m_pictClepsydra.TabStop = false;
            // 
            // m_pictDiamond
            // 
            this.m_pictDiamond.Image = ((System.Drawing.Image)(resources.GetObject("m_pictDiamond.Image")));
            this.m_pictDiamond.Location = new System.Drawing.Point(168, 50);
            this.m_pictDiamond.Name = "m_pictDiamond";
            this.m_pictDiamond.Size = new System.Drawing.Size(16, 16);
            this.m_pictDiamond.TabIndex = 14;
            this.m_pictDiamond.TabStop = false;
            // 
            // m_pictX
            // 
            this.m_pictX.Image = ((System.Drawing.Image)(resources.GetObject("m_pictX.Image")));
            this.m_pictX.Location = new System.Drawing.Point(168, 26);
            this.m_pictX.Name = "m_pictX";
            this.m_pictX.Size = new System.Drawing.Size(16, 16);
            this.m_pictX.TabIndex = 13;
            this.m_pictX.TabStop = false;
            // 
            // m_pictTriangle
            // 
            this.m_pictTriangle.Image = ((System.Drawing.Image)(resources.GetObject("m_pictTriangle.Image")));
            this.m_pictTriangle.Location = new System.Drawing.Point(64, 98);
            this.m_pictTriangle.Name = "m_pictTriangle";
            this.m_pictTriangle.Size = new System.Drawing.Size(16, 16);
            this.m_pictTriangle.TabIndex = 12;
            this.m_pictTriangle.TabStop = false;
            // 
            // m_pictStar
            // 
            this.m_pictStar.Image = ((System.Drawing.Image)(resources.GetObject("m_pictStar.Image")));
            this.m_pictStar.Location = new System.Drawing.Point(64, 74);
            this.m_pictStar.Name = "m_pictStar";
            this.m_pictStar.Size = new System.Drawing.Size(16, 16);
            this.m_pictStar.TabIndex = 11;
            this.m_pictStar.TabStop = false;
            // 
            // m_pictSquare
            // 
            this.m_pictSquare.Image = ((System.Drawing.Image)(resources.GetObject("m_pictSquare.Image")));
            this.m_pictSquare.Location = new System.Drawing.Point(64, 50);
            this.m_pictSquare.Name = "m_pictSquare";
            this.m_pictSquare.Size = new System.Drawing.Size(16, 16);
            this.m_pictSquare.TabIndex = 10;
            this.m_pictSquare.TabStop = false;
            // 
            // m_pictCircle
            // 
            this.m_pictCircle.Image = ((System.Drawing.Image)(resources.GetObject("m_pictCircle.Image")));
            this.m_pictCircle.Location = new System.Drawing.Point(64, 26);
            this.m_pictCircle.Name = "m_pictCircle";
            this.m_pictCircle.Size = new System.Drawing.Size(16, 16);
            this.m_pictCircle.TabIndex = 9;
            this.m_pictCircle.TabStop = false;
            // 
            // m_radioTorus
            // 
            this.m_radioTorus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_radioTorus.Location = new System.Drawing.Point(120, 96);
            this.m_radioTorus.Name = "m_radioTorus";
            this.m_radioTorus.Size = new System.Drawing.Size(48, 24);
            this.m_radioTorus.TabIndex = 8;
            this.m_radioTorus.Text = "---->";
            this.m_radioTorus.Click += new System.EventHandler(this.m_radioTorus_Click);
            // 
            // m_radioClepsydra
            // 
            this.m_radioClepsydra.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_radioClepsydra.Location = new System.Drawing.Point(120, 72);
            this.m_radioClepsydra.Name = "m_radioClepsydra";
            this.m_radioClepsydra.Size = new System.Drawing.Size(48, 24);
            this.m_radioClepsydra.TabIndex = 7;
            this.m_radioClepsydra.Text = "---->";
            this.m_radioClepsydra.Click += new System.EventHandler(this.m_radioClepsydra_Click);
            // 
            // m_radioDiamond
            // 
            this.m_radioDiamond.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_radioDiamond.Location = new System.Drawing.Point(120, 48);
            this.m_radioDiamond.Name = "m_radioDiamond";
            this.m_radioDiamond.Size = new System.Drawing.Size(48, 24);
            this.m_radioDiamond.TabIndex = 6;
            this.m_radioDiamond.Text = "---->";
            this.m_radioDiamond.Click += new System.EventHandler(this.m_radioDiamond_Click);
            // 
            // m_radioX
            // 
            this.m_radioX.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_radioX.Location = new System.Drawing.Point(120, 24);
            this.m_radioX.Name = "m_radioX";
            this.m_radioX.Size = new System.Drawing.Size(48, 24);
            this.m_radioX.TabIndex = 5;
            this.m_radioX.Text = "---->";
            this.m_radioX.Click += new System.EventHandler(this.m_radioX_Click);
            // 
            // m_radioTriangle
            // 
            this.m_radioTriangle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_radioTriangle.Location = new System.Drawing.Point(16, 96);
            this.m_radioTriangle.Name = "m_radioTriangle";
            this.m_radioTriangle.Size = new System.Drawing.Size(48, 24);
            this.m_radioTriangle.TabIndex = 4;
            this.m_radioTriangle.Text = "---->";
            this.m_radioTriangle.Click += new System.EventHandler(this.m_radioTriangle_Click);
            // 
            // m_radioStar
            // 
            this.m_radioStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_radioStar.Location = new System.Drawing.Point(16, 72);
            this.m_radioStar.Name = "m_radioStar";
            this.m_radioStar.Size = new System.Drawing.Size(48, 24);
            this.m_radioStar.TabIndex = 3;
            this.m_radioStar.Text = "---->";
            this.m_radioStar.Click += new System.EventHandler(this.m_radioStar_Click);
            // 
            // m_radioSquare
            // 
            this.m_radioSquare.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_radioSquare.Location = new System.Drawing.Point(16, 48);
            this.m_radioSquare.Name = "m_radioSquare";
            this.m_radioSquare.Size = new System.Drawing.Size(48, 24);
            this.m_radioSquare.TabIndex = 2;
            this.m_radioSquare.Text = "---->";
            this.m_radioSquare.Click += new System.EventHandler(this.m_radioSquare_Click);
            // 
            // m_radioCircle
            // 
            this.m_radioCircle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_radioCircle.Location = new System.Drawing.Point(16, 24);
            this.m_radioCircle.Name = "m_radioCircle";
            this.m_radioCircle.Size = new System.Drawing.Size(48, 24);
            this.m_radioCircle.TabIndex = 1;
            this.m_radioCircle.Text = "---->";
            this.m_radioCircle.Click += new System.EventHandler(this.m_radioCircle_Click);
            // 
            // m_btnOk
            // 
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOk.Location = new System.Drawing.Point(32, 160);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Text = "Ok";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(112, 160);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "Cancel";
            // 
            // CFormShapes
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(218, 199);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_grpShp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFormShapes";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Shapes";
            this.m_grpShp.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
