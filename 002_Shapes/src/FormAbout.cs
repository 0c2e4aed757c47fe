/*
 * Shows an About box with a title, an image loaded from the form's resources, and a link label.
 * Clicking the link marks it visited and passes the label's text to Process.Start, which opens it
 * with the system's default handler. The OK button closes the dialog through its DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Shapes
{
	/// <summary>
	/// Summary description for FormAbout.
	/// </summary>
	public class FormAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.LinkLabel linkLabelPsc;
		private System.Windows.Forms.Label lblDeveloped;
		private System.Windows.Forms.Button btnOk;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormAbout()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormAbout));
            lblVersion = new Label();
            lblCopyright = new Label();
            btnOk = new Button();
            lblDeveloped = new Label();
            pictureBox1 = new PictureBox();
            linkLabelPsc = new LinkLabel();
            SuspendLayout();
            // 
            // lblVersion
            // 
            lblVersion.Font = new Font("Microsoft Sans Serif", 12.25F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, (byte)0);
            lblVersion.ForeColor = Color.Red;
            lblVersion.Location = new Point(56, 16);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new Size(200, 24);
            lblVersion.TabIndex = 0;
            lblVersion.Text = "Shapes";
            // 
            // lblCopyright
            // 
            lblCopyright.Location = new Point(56, 80);
            lblCopyright.Name = "lblCopyright";
            lblCopyright.Size = new Size(280, 16);
            lblCopyright.TabIndex = 4;
            lblCopyright.Text = "Copyright © 2006 Tortavio Software. All rights reserved.";
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(120, 120);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(88, 24);
            btnOk.TabIndex = 2;
            btnOk.Text = "OK";
            btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // lblDeveloped
            // 
            lblDeveloped.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            lblDeveloped.Location = new Point(56, 40);
            lblDeveloped.Name = "lblDeveloped";
            lblDeveloped.Size = new Size(160, 20);
            lblDeveloped.TabIndex = 3;
            lblDeveloped.Text = "Tortavio Software";
            // 
            // pictureBox1
            // 
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(16, 8);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(32, 40);
            pictureBox1.TabIndex = 5;
            pictureBox1.TabStop = false;
            // 
            // linkLabelPsc
            // 
            linkLabelPsc.Location = new Point(56, 56);
            linkLabelPsc.Name = "linkLabelPsc";
            linkLabelPsc.Size = new Size(144, 16);
            linkLabelPsc.TabIndex = 6;
            linkLabelPsc.TabStop = true;
            linkLabelPsc.Text = "www.nicerasoftware.example";
            linkLabelPsc.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel1_LinkClicked);
            // 
            // FormAbout
            // 
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(330, 160);
            Controls.Add(linkLabelPsc);
            Controls.Add(pictureBox1);
            Controls.Add(lblCopyright);
            Controls.Add(lblDeveloped);
            Controls.Add(btnOk);
            Controls.Add(lblVersion);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormAbout";
            StartPosition = FormStartPosition.CenterParent;
            Text = "About Shapes";
            ResumeLayout(false);

        }
		#endregion

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Links[0] is the single link a LinkLabel creates over its whole text by default.
			linkLabelPsc.Links[0].Visited = true;
			// The target is the displayed text itself, so editing Text also changes what gets
			// opened.
			System.Diagnostics.Process.Start(linkLabelPsc.Text);
		}

		/// <summary>
		/// Closing is handled by btnOk's DialogResult, so this handler has nothing to do.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			
		}
	}
}
