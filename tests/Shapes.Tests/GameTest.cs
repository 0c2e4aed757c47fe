using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common.License;
using Microsoft.Win32;
using Shapes;

/// <summary>
/// Each test starts in a new working folder (the licence file, saved games) with no stored
/// settings or scores; the registry lives in the temporary HOME that the test command sets.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string m_strFolder;
    // Easy boards. One group: the three 2s at the bottom left; every other shape is alone.
    protected static readonly string[] OneGroup = { "01010",
                                                    "10101",
                                                    "01010",
                                                    "20101",
                                                    "22010" };

    // One group, the 2s at the top, whose removal leaves no other: the last move of a game.
    protected static readonly string[] LastMove = { "12212",
                                                    "21201",
                                                    "02012",
                                                    "20121",
                                                    "12012" };

    private MainForm m_form;
    private static readonly List<Timer> s_timers = new List<Timer>();
    private static Exception s_failure;

    static GameTest()
    {
        // An exception in the message loop fails the test instead of opening an error window.
        Application.ThreadException += (s, e) => s_failure = s_failure ?? e.Exception;
    }

    protected GameTest()
    {
        m_strFolder = Path.Combine(Path.GetTempPath(), "shapes-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(m_strFolder);
        Directory.SetCurrentDirectory(m_strFolder);
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\Tortavio Software", false);
        typeof(MainForm).GetField("_isLicenseValid", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        MainForm.m_resourcer = new CResourcerShapes(Path.Combine(m_strFolder, "ShapesRes.txt"));
        MainForm.m_resourcer.Generate();
    }

    public void Dispose()
    {
        foreach (Timer timer in s_timers) timer.Dispose();
        s_timers.Clear();
        if (null != m_form && !m_form.IsDisposed) m_form.Close();
        Application.DoEvents();
        Exception failure = s_failure;
        s_failure = null;
        if (null != failure) throw new Exception("failed in the message loop", failure);
    }

    /// <summary>The game as a player starts it once the trial runs: the licence file is there.</summary>
    protected MainForm StartGame()
    {
        new ProductLicense(LicenseConstants.EnumProductLine.eplShapes).CreateFNameLicense();
        return Show(new MainForm());
    }

    /// <summary>A game on the Easy level (5x5) with this board.</summary>
    protected MainForm StartEasy(params string[] rows)
    {
        COptions options = new COptions();
        options.SetLevel(COptions.Level.Easy);
        options.SaveGameSettings();
        MainForm form = StartGame();
        Fill(Matrix(form.m_game), rows);
        return form;
    }

    protected MainForm Show(MainForm form)
    {
        m_form = form;
        form.Show();
        Application.DoEvents();
        return form;
    }

    /// <summary>Sets the board from rows of colour digits, top row first; '.' is an empty cell.</summary>
    internal static CMatrix Fill(CMatrix matrix, params string[] rows)
    {
        for (int iRow = 0; iRow < rows.Length; iRow++)
            for (int iColumn = 0; iColumn < rows[iRow].Length; iColumn++)
                matrix.SetColor(iRow, iColumn, '.' == rows[iRow][iColumn] ? CMatrix.iInvalidColor : rows[iRow][iColumn] - '0');
        return matrix;
    }

    internal static string[] Rows(CMatrix matrix)
    {
        string[] rows = new string[matrix.GetRows()];
        for (int iRow = 0; iRow < matrix.GetRows(); iRow++)
            for (int iColumn = 0; iColumn < matrix.GetColumns(); iColumn++)
            {
                int iColor = matrix.GetColor(iRow, iColumn);
                rows[iRow] += CMatrix.iInvalidColor == iColor ? "." : iColor.ToString();
            }
        return rows;
    }

    protected static CMatrix Matrix(CGame game)
    {
        return ((CGameSerializable)Get(game, "m_gameSerial")).m_pMatrix;
    }

    /// <summary>A press and release of the left button on a cell of the board.</summary>
    protected static void ClickCell(MainForm form, int iRow, int iColumn, int iClicks = 1)
    {
        Rectangle rect = form.m_game.GetGameRect();
        MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, iClicks,
            rect.Left + form.m_game.GetShapeWidth() * iColumn + 2, rect.Top + form.m_game.GetShapeHeight() * iRow + 2, 0);
        Call(form, "OnMouseDown", e);
        if (2 == iClicks) Call(form, "OnDoubleClick", EventArgs.Empty);
        Call(form, "OnMouseUp", e);
    }

    protected static bool Enabled(MainForm form, string strButton)
    {
        return ((ToolBarButton)Get(form, strButton)).Enabled;
    }

    /// <summary>A key press as the form's key processing gets it, where menu shortcuts act.</summary>
    protected static void Key(MainForm form, Keys keys)
    {
        Call(form, "ProcessCmdKey", Message.Create(form.Handle, 0x0100, (IntPtr)(int)(keys & Keys.KeyCode), IntPtr.Zero), keys);
    }

    protected static void Toolbar(MainForm form, string strButton)
    {
        Call(form, "toolBarMain_ButtonClick", Get(form, "toolBarMain"),
            new ToolBarButtonClickEventArgs((ToolBarButton)Get(form, strButton)));
    }

    // Reflection on the product's private members.
    protected static object Get(object target, string strName)
    {
        for (Type type = target.GetType(); null != type; type = type.BaseType)
        {
            FieldInfo field = type.GetField(strName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (null != field) return field.GetValue(target);
        }
        throw new MissingFieldException(strName);
    }

    protected static object Call(object target, string strName, params object[] args)
    {
        for (Type type = target.GetType(); null != type; type = type.BaseType)
        {
            MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == strName && m.GetParameters().Length == args.Length);
            if (null == method) continue;
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
        throw new MissingMethodException(strName);
    }

    protected static void Click(object form, string strHandler)
    {
        Call(form, strHandler, form, EventArgs.Empty);
    }

    /// <summary>
    /// Runs action on the next modal window that opens (a dialog or a message box), from a timer
    /// that the modal window's own message loop runs, as a player would answer it.
    /// </summary>
    protected static void OnModal(Action<Form> action)
    {
        Form[] before = Application.OpenForms.Cast<Form>().ToArray();
        OnTick(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !before.Contains(f)), action);
    }

    /// <summary>
    /// Runs action on this modal window from a later tick of its message loop, once the handler
    /// that runs now has returned: Mono ends a modal loop only between messages, so a dialog that
    /// is closing still looks shown until then. A dialog that has closed never runs it.
    /// </summary>
    protected static void Then(Form modal, Action action)
    {
        OnTick(() => modal, f => action());
    }

    private static void OnTick(Func<Form> find, Action<Form> action)
    {
        Timer timer = new Timer();
        s_timers.Add(timer);
        timer.Interval = 50;
        timer.Tick += (s, e) =>
        {
            Form modal = find();
            if (null == modal) return;
            timer.Stop();
            try { action(modal); }
            catch (Exception failure)
            {
                // Seen again when the test ends; the window closes, so that nothing waits on it.
                s_failure = s_failure ?? failure;
                modal.Close();
            }
        };
        timer.Start();
    }

    /// <summary>Presses the button with this text on the next modal window, after an optional look.</summary>
    protected static void Answer(string strButton, Action<Form> look = null)
    {
        OnModal(f => { if (null != look) look(f); Press(f, strButton); });
    }

    protected static void Press(Control parent, string strButton)
    {
        Find<Button>(parent, b => b.Text.Replace("&", "") == strButton).PerformClick();
    }

    protected static string MessageText(Form box)
    {
        return (string)Get(box, "msgbox_text");
    }

    protected static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
    {
        T found = All(parent).OfType<T>().FirstOrDefault(c => null == match || match(c));
        if (null == found) throw new InvalidOperationException("no " + typeof(T).Name + " in " + parent.Text);
        return found;
    }

    private static IEnumerable<Control> All(Control parent)
    {
        foreach (Control control in parent.Controls)
        {
            yield return control;
            foreach (Control child in All(control)) yield return child;
        }
    }

    /// <summary>
    /// Puts a program of this name on PATH that records what it was asked to open (its
    /// arguments, or else its own name); returns the file it records to.
    /// </summary>
    protected string Browser(string strName)
    {
        string strBin = Path.Combine(m_strFolder, "bin");
        string strOpened = Path.Combine(m_strFolder, strName + ".opened");
        Directory.CreateDirectory(strBin);
        string strScript = Path.Combine(strBin, strName);
        File.WriteAllText(strScript, "#!/bin/sh\necho \"${*:-$(basename \"$0\")}\" > '" + strOpened + "'\n");
        System.Diagnostics.Process.Start("chmod", "+x '" + strScript + "'").WaitForExit();
        Environment.SetEnvironmentVariable("PATH", strBin + ":" + Environment.GetEnvironmentVariable("PATH"));
        return strOpened;
    }

    protected static string WaitForFile(string strPath)
    {
        for (int i = 0; i < 200 && !File.Exists(strPath); i++) System.Threading.Thread.Sleep(50);
        System.Threading.Thread.Sleep(100);
        return File.ReadAllText(strPath).Trim();
    }
}
