/*
 * Modal dialog that asks for a product license key and, when the key matches the product's
 * constant, records it in that product's license file. The constructor stores the product line and
 * the expired flag, and then SetupProductInfo replaces the description and title that
 * InitializeComponent set. Pressing OK joins the five text boxes. ValidateLicense then picks the
 * product's key, and SetupLicense compares the two, creating the file through ProductLicense if
 * needed and writing the key with the current time. On failure DialogResult stays None, so the
 * dialog remains open, while Cancel closes it with DialogResult.Cancel.
 */
namespace Common.License
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for FormLicense.
    /// </summary>
    public class FormLicense : System.Windows.Forms.Form
    {
        #region Data Members

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.TextBox _textBoxLicense1;
        private System.Windows.Forms.TextBox _textBoxLicense2;
        private System.Windows.Forms.TextBox _textBoxLicense3;
        private System.Windows.Forms.TextBox _textBoxLicense4;
        private System.Windows.Forms.TextBox _textBoxLicense5;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label _labelDescription;

        /// <summary>
        /// Product whose key and license file the dialog uses. The constructor overwrites this
        /// default, and SetupProductInfo, ValidateLicense and SetupLicense all switch on it.
        /// </summary>
        private LicenseConstants.EnumProductLine _enumProdLic = LicenseConstants.EnumProductLine.eplJeuDeTaquin;
        /// <summary>
        /// When true, SetupProductInfo shows the trial-ended message instead of the welcome
        /// message.
        /// </summary>
        private bool _bLicExpired = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion


        #region Constructor

        public FormLicense(LicenseConstants.EnumProductLine epl, bool bLicExpired, System.Windows.Forms.Form parent)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Makes the whole link text, from index 0 for the URL's length, a single clickable
            // link that carries the URL as its LinkData, which OnSiteLinkClicked reads. It must
            // follow InitializeComponent, which creates the label.
            linkLabel1.Links.Add(0, LicenseConstants.URL_LICENSE_PAGE.Length, LicenseConstants.URL_LICENSE_PAGE);

            _enumProdLic = epl;
            _bLicExpired = bLicExpired;

            // Runs after both fields are set because it reads them to choose the text.
            SetupProductInfo();
        }

        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only a call with disposing true releases the designer container; the base class then
            // disposes the form and its controls.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._labelDescription = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this._textBoxLicense1 = new System.Windows.Forms.TextBox();
            this._textBoxLicense2 = new System.Windows.Forms.TextBox();
            this._textBoxLicense3 = new System.Windows.Forms.TextBox();
            this._textBoxLicense4 = new System.Windows.Forms.TextBox();
            this._textBoxLicense5 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _labelDescription
            // 
            this._labelDescription.Location = new System.Drawing.Point(16, 16);
            this._labelDescription.Name = "_labelDescription";
            this._labelDescription.Size = new System.Drawing.Size(328, 56);
            this._labelDescription.TabIndex = 0;
            this._labelDescription.Text = "Welcome to the Tortavio Capturer! If you have already purchased the product, pleas" +
                "e enter your license key now and press \'OK\' to continue. Otherwise, please press" +
                " \'Cancel\' for a free trial period.";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(168, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Buy a license now! Go to: ";
            // 
            // linkLabel1
            // 
            this.linkLabel1.Location = new System.Drawing.Point(16, 88);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(240, 23);
            this.linkLabel1.TabIndex = 2;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Tag = "";
            this.linkLabel1.Text = "http://www.vendor-site.example/License.htm";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSiteLinkClicked);
            // 
            // _textBoxLicense1
            // 
            this._textBoxLicense1.Location = new System.Drawing.Point(16, 120);
            this._textBoxLicense1.Name = "_textBoxLicense1";
            this._textBoxLicense1.Size = new System.Drawing.Size(56, 20);
            this._textBoxLicense1.TabIndex = 3;
            this._textBoxLicense1.Text = "";
            // 
            // _textBoxLicense2
            // 
            this._textBoxLicense2.Location = new System.Drawing.Point(80, 120);
            this._textBoxLicense2.Name = "_textBoxLicense2";
            this._textBoxLicense2.Size = new System.Drawing.Size(56, 20);
            this._textBoxLicense2.TabIndex = 4;
            this._textBoxLicense2.Text = "";
            // 
            // _textBoxLicense3
            // 
            this._textBoxLicense3.Location = new System.Drawing.Point(144, 120);
            this._textBoxLicense3.Name = "_textBoxLicense3";
            this._textBoxLicense3.Size = new System.Drawing.Size(56, 20);
            this._textBoxLicense3.TabIndex = 5;
            this._textBoxLicense3.Text = "";
            // 
            // _textBoxLicense4
            // 
            this._textBoxLicense4.Location = new System.Drawing.Point(208, 120);
            this._textBoxLicense4.Name = "_textBoxLicense4";
            this._textBoxLicense4.Size = new System.Drawing.Size(56, 20);
            this._textBoxLicense4.TabIndex = 6;
            this._textBoxLicense4.Text = "";
            // 
            // _textBoxLicense5
            // 
            this._textBoxLicense5.Location = new System.Drawing.Point(272, 120);
            this._textBoxLicense5.Name = "_textBoxLicense5";
            this._textBoxLicense5.Size = new System.Drawing.Size(56, 20);
            this._textBoxLicense5.TabIndex = 7;
            this._textBoxLicense5.Text = "";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(88, 160);
            this.button1.Name = "button1";
            this.button1.TabIndex = 8;
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.OnOK);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(176, 160);
            this.button2.Name = "button2";
            this.button2.TabIndex = 9;
            this.button2.Text = "Cancel";
            this.button2.Click += new System.EventHandler(this.OnCancel);
            // 
            // FormLicense
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(346, 192);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this._textBoxLicense5);
            this.Controls.Add(this._textBoxLicense4);
            this.Controls.Add(this._textBoxLicense3);
            this.Controls.Add(this._textBoxLicense2);
            this.Controls.Add(this._textBoxLicense1);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._labelDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLicense";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Jeu de Taquin License";
            this.ResumeLayout(false);
        }
        #endregion


        #region Event Processing

        private void OnOK(object sender, System.EventArgs e)
        {
            // The boxes are joined with no separator, so the key is accepted whenever the
            // concatenation equals the product key, however the characters are spread over the
            // five boxes.
            string strLicense = _textBoxLicense1.Text + _textBoxLicense2.Text
                + _textBoxLicense3.Text + _textBoxLicense4.Text + _textBoxLicense5.Text;

            if ( ValidateLicense(strLicense) )
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                // None keeps the modal dialog open, so the user can correct the key after the
                // error message.
                DialogResult = DialogResult.None;
            }
        }

        private void OnCancel(object sender, System.EventArgs e)
        {
            // button2 already carries DialogResult.Cancel, so this sets the same result the button
            // does.
            DialogResult = DialogResult.Cancel;
        }

        private void SetupProductInfo()
        {
            string strDesc = string.Empty, strTitle = string.Empty; 
            string strMsgBase = "Welcome to {0} application! If you have already" +
                " purchased the product, please enter your license now and press" +
                " 'OK' to continue. Otherwise, please press 'Cancel' for a free" +
                " trial period of 30 days.";

            if ( _bLicExpired )
            {
                // This message has no {0} placeholder, so the String.Format calls below return it
                // unchanged for either product.
                strMsgBase = "Your free trial period ended. Enter the product" +
                    " license if you already have it or get to Tortavio Software" +
                    " web site and buy one. Then get back and enjoy using our" +
                    " product!";
            }

            string strLicBase = "Tortavio {0} License";

            // A product line matching neither case leaves both strings empty, which blanks the
            // label and the title.
            switch ( _enumProdLic )
            {
                case LicenseConstants.EnumProductLine.eplJeuDeTaquin:
                    strDesc = String.Format(strMsgBase, LicenseConstants.TORTAVIO_JEUDETAQUIN);
                    strTitle = String.Format(strLicBase, LicenseConstants.JEUDETAQUIN_SRC_NAME);
                    break;

                case LicenseConstants.EnumProductLine.eplShapes:
                    strDesc = String.Format(strMsgBase, LicenseConstants.TORTAVIO_SHAPES);
                    strTitle = String.Format(strLicBase, LicenseConstants.SHAPES_SRC_NAME);
                    break;
            }

            _labelDescription.Text = strDesc;
            Text = strTitle;
        }

        private bool ValidateLicense(string strLicense)
        {
            switch ( _enumProdLic )
            {
                case LicenseConstants.EnumProductLine.eplJeuDeTaquin:
                    return SetupLicense(strLicense, 
                        LicenseConstants.JEUDETAQUIN_LICENCE_KEY);

                case LicenseConstants.EnumProductLine.eplShapes:
                    return SetupLicense(strLicense, 
                        LicenseConstants.SHAPES_LICENCE_KEY);
            }

            // Reached only for a product line outside the switch, and such a value is accepted
            // without any key comparison.
            return true;
        }

        private bool SetupLicense(string strLicense, string strProdLicense)
        {
            if ( strProdLicense == strLicense )
            {
                ProductLicense prodLic = new ProductLicense(_enumProdLic);

                // The file is created only when it is missing. If creation also fails, nothing can
                // be stored, so an error box is shown and validation fails.
                if ( !prodLic.LicenseFNameExist() && !prodLic.CreateFNameLicense() )
                {
                    if (LicenseConstants.EnumProductLine.eplJeuDeTaquin == _enumProdLic)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            "A fatal error occurred. Please contact Tortavio Software" +
                            " support. Sorry for the inconvenience.",
                            LicenseConstants.TORTAVIO_JEUDETAQUIN, MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                    } 
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(
                            "A fatal error occurred. Please contact Tortavio Software" +
                            " support. Sorry for the inconvenience.",
                            LicenseConstants.TORTAVIO_SHAPES, MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                    }

                    return false;
                }

                DateTime now = DateTime.Now;
                // Writes the product's line with both dates set to now, zero trial days and the
                // entered key, so a later IsValidLicense finds the key and reports eleLicensed.
                prodLic.UpdateLicenseData(now, now, 0, strProdLicense);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(
                       "You have entered a wrong product license. Please enter the license" +
                    " key provided by Tortavio Software.", 
                       LicenseConstants.EnumProductLine.eplJeuDeTaquin == _enumProdLic ?
                       LicenseConstants.TORTAVIO_JEUDETAQUIN : LicenseConstants.TORTAVIO_SHAPES);

                return false;
            }

            return true;
        }

        private void OnSiteLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
	        // Starts the browser with the LinkData that the constructor attached to the link.
	        System.Diagnostics.Process.Start("IExplore.exe", e.Link.LinkData.ToString());
        }

        #endregion

    }
}
