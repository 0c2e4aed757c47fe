/*
 * Checks the Help menu and the string resources. A page or link is opened through a script that
 * Browser puts on PATH, which records what it was asked to open into a file that WaitForFile reads
 * back.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Shapes;
using Xunit;

/// <summary>The Help menu, and the resource strings.</summary>
public class HelpTests : GameTest
{
    [Fact]
    public void HowToPlay_OpensHelpHtmFromTheProgramsFolderInTheBrowser()
    {
        // The script takes the name of the program the menu starts, so the recorded text is the
        // argument it got: Help.htm beside the executable.
        string strOpened = Browser("IExplore.exe");
        MainForm form = StartGame();

        Click(form, "miHowTo_Click");

        Assert.Equal(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Help.htm"), WaitForFile(strOpened));
        Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Help.htm")));
    }

    [Fact]
    public void About_ShowsTheDialog_ItsLinkOpensTheSiteInTheBrowser()
    {
        // The script is named after the link text; run as that command with no arguments, it
        // records its own name.
        string strOpened = Browser("www.nicerasoftware.example");
        MainForm form = StartGame();
        string strTitle = null;
        Label developed = null;
        Answer("OK", f =>
        {
            strTitle = f.Text;
            developed = Find<Label>(f, l => "Tortavio Software" == l.Text);
            LinkLabel link = Find<LinkLabel>(f);
            Call(f, "linkLabel1_LinkClicked", link, new LinkLabelLinkClickedEventArgs(link.Links[0]));
        });

        Click(form, "miAbout_Click");

        Assert.Equal("About Shapes", strTitle);
        // A label lower than one text line would cut the name off.
        Assert.True(developed.Height >= developed.Font.Height, "the company name fits its label");
        Assert.Equal("www.nicerasoftware.example", WaitForFile(strOpened));
    }

    [Fact]
    public void Resources_AreWrittenBesideTheProgram_AndReadBackByKey()
    {
        StartGame();
        CResourcerShapes resourcer = MainForm.m_resourcer;

        Assert.True(File.Exists(Path.Combine(MainForm.strAppPath, "ShapesRes.txt")));
        Assert.Equal("Shapes", resourcer.GetString("IDS_GAME_NAME"));
        Assert.Equal("Score: {0}", resourcer.GetString("IDS_DLGSCORE_SCORE"));
        // A missing key reads as an empty string and as 0, while a key whose text is no number
        // throws.
        Assert.Equal("", resourcer.GetString("IDS_NO_SUCH_KEY"));
        Assert.Equal(0, resourcer.GetInteger("IDS_NO_SUCH_KEY"));
        Assert.Throws<InvalidCastException>(() => resourcer.GetInteger("IDS_GAME_NAME"));
    }
}
