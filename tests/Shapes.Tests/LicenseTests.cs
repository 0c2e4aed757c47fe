/*
 * Drives the licence dialog that MainForm opens when it finds no valid licence, and tests the
 * trial rules of ProductLicense directly. The base class starts each test with no licence file, so
 * building MainForm opens the dialog. Its answers are therefore queued before construction.
 */
using System;
using System.Windows.Forms;
using Common.License;
using Shapes;
using Xunit;

/// <summary>The licence dialog at start, and the trial rules of ProductLicense.</summary>
public class LicenseTests : GameTest
{
    private static ProductLicense License()
    {
        return new ProductLicense(LicenseConstants.EnumProductLine.eplShapes);
    }

    [Fact]
    public void LicenseDialog_Cancel_StartsTheThirtyDayTrial()
    {
        string strTitle = null;
        // Queued before the form is built, since the dialog opens while the form is created or
        // shown.
        Answer("Cancel", f => strTitle = f.Text);

        MainForm form = Show(new MainForm());

        Assert.Equal("Tortavio Shapes License", strTitle);
        Assert.True(License().LicenseFNameExist());
        Assert.Equal(LicenseConstants.EnumLicenseExistence.eleTrial, License().IsValidLicense());
        Assert.NotNull(form.m_game);
    }

    [Fact]
    public void LicenseDialog_AWrongKey_ShowsAMessage_AndTheDialogStays()
    {
        // Built on its own, so the OK path is tested without a form; the OnModal callback runs
        // inside ShowDialog's loop.
        FormLicense dialog = new FormLicense(LicenseConstants.EnumProductLine.eplShapes, false, null);
        string strMessage = null, strTitle = null;
        bool bStayed = false;
        OnModal(f =>
        {
            Find<TextBox>(f).Text = "WRONG";
            // The error box opens while OK is pressed, so its answer is queued first; Then looks
            // at the dialog a tick later, after the OK handler has returned.
            Answer("OK", box => { strMessage = MessageText(box); strTitle = box.Text; });
            Press(f, "OK");
            Then(f, () => { bStayed = f.Visible; Press(f, "Cancel"); });
        });

        Assert.Equal(DialogResult.Cancel, dialog.ShowDialog());

        Assert.StartsWith("You have entered a wrong product license", strMessage);
        Assert.Equal("Tortavio Shapes", strTitle);
        Assert.True(bStayed);
        // A refused key writes no licence file.
        Assert.False(License().LicenseFNameExist());
    }

    [Fact]
    public void LicenseDialog_AnExpiredTrial_ShowsTheDialogAgain_AndCancelEndsTheProgram()
    {
        ProductLicense license = License();
        license.CreateFNameLicense();
        // Days used equal to the trial length make the trial expired.
        license.UpdateLicenseData(DateTime.Now, DateTime.Now, LicenseConstants.TRIAL_NUMBER_OF_DAYS, LicenseConstants.DUMMY_LICENSE_KEY);
        string strText = null;
        Answer("Cancel", f => strText = Find<Label>(f, l => "_labelDescription" == l.Name).Text);

        // Constructing alone runs the check; the form is never shown, so the base class never
        // closes it and it is disposed here.
        MainForm form = new MainForm();

        Assert.StartsWith("Your free trial period ended", strText);
        Assert.False((bool)Call(form, "IsLicenseValid"));
        Assert.Null(form.m_game);
        form.Dispose();
    }

    [Fact]
    public void LicenseDialog_TheBuyLink_OpensTheLicencePageInTheBrowser()
    {
        string strOpened = Browser("IExplore.exe");
        FormLicense dialog = new FormLicense(LicenseConstants.EnumProductLine.eplShapes, false, null);
        LinkLabel link = Find<LinkLabel>(dialog);

        Call(dialog, "OnSiteLinkClicked", link, new LinkLabelLinkClickedEventArgs(link.Links[0]));

        Assert.Equal(LicenseConstants.URL_LICENSE_PAGE, WaitForFile(strOpened));
        dialog.Dispose();
    }

    [Fact]
    public void ProductLicense_ANewFileIsATrial_ThirtyDaysUsedOrSinceLastUseExpireIt()
    {
        ProductLicense license = License();
        DateTime now = DateTime.Now;

        Assert.Equal(LicenseConstants.EnumLicenseExistence.eleTrial, license.IsValidLicense());
        Assert.True(license.LicenseFNameExist());

        // With both dates ten days back, 19 counted days stays a trial and 20 expires it, the
        // point where ten elapsed days plus the count reach thirty; thirty counted days expire it
        // on their own.
        license.UpdateLicenseData(now.AddDays(-10), now.AddDays(-10), 19, LicenseConstants.DUMMY_LICENSE_KEY);
        Assert.Equal(LicenseConstants.EnumLicenseExistence.eleTrial, license.IsValidLicense());
        license.UpdateLicenseData(now.AddDays(-10), now.AddDays(-10), 20, LicenseConstants.DUMMY_LICENSE_KEY);
        Assert.Equal(LicenseConstants.EnumLicenseExistence.eleTrialExpired, license.IsValidLicense());
        license.UpdateLicenseData(now, now, 30, LicenseConstants.DUMMY_LICENSE_KEY);
        Assert.Equal(LicenseConstants.EnumLicenseExistence.eleTrialExpired, license.IsValidLicense());
    }
}
