/*
 * Test helpers for the screen tests: a collection definition that serialises them, and the static
 * Ui class. Ui presses buttons and reads fields by reflection, answers modal dialogs on a timer,
 * and queries the database directly. Drive is the core of it. While act runs on the UI thread, a
 * 50 ms WinForms timer keeps ticking inside each modal's message loop, and every new modal takes
 * the next queued answer. Tag gives a short random prefix that keeps each test's rows apart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using JALVIVEX;
using MySql.Data.MySqlClient;
using Xunit;

namespace MELBEVEL.Tests
{
    /// <summary>
    /// DisableParallelization keeps this collection from running at the same time as any other, so
    /// only one test touches forms and the database at once.
    /// </summary>
    [CollectionDefinition("screens", DisableParallelization = true)]
    public class ScreensCollection
    {
    }

    /// <summary>
    /// Drives the screens in-process and answers their modal dialogs as a user would.
    /// </summary>
    static class Ui
    {
        static Ui()
        {
            // Under Mono, xunit's test AppDomain has a base directory with no trailing separator,
            // so the screens' BaseDirectory + "skin001/..." paths land beside the output folder.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (dir.EndsWith("/")) return;
            foreach (string file in System.IO.Directory.GetFiles(dir + "/skin001", "*.png", System.IO.SearchOption.AllDirectories))
            {
                // Drops the separator after dir: with dir /out, /out/skin001/a.png is copied to
                // /outskin001/a.png, the path the screens build.
                string copy = dir + file.Substring(dir.Length + 1);
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(copy));
                System.IO.File.Copy(file, copy, true);
            }
        }

        /// <summary>
        /// Runs act; each dialog that opens takes the next answer: a path for a file dialog, a
        /// button text for a message box, an Action&lt;Form&gt; for any other form. Returns the
        /// message boxes' texts.
        /// </summary>
        public static List<string> Drive(Action act, params object[] answers)
        {
            var messages = new List<string>();
            // Answers are used in the order dialogs are first seen, one each.
            var queue = new Queue<object>(answers);
            // seen stops a dialog still open on a later tick from taking a second answer.
            var seen = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Iterates a copy, because answering closes forms and would change OpenForms
                // during the loop.
                foreach (Form f in new ArrayList(Application.OpenForms))
                {
                    if (!f.Visible || !f.Modal || seen.Contains(f)) continue;
                    seen.Add(f);
                    // With no answers left, the dialog is recorded and closed so act can return;
                    // the assertion after act then fails the test.
                    if (queue.Count == 0)
                    {
                        messages.Add("unanswered: " + f.Text);
                        f.Close();
                        continue;
                    }
                    object answer = queue.Dequeue();
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        // Reads the box's private msgbox_text field, then clicks the button whose
                        // text equals the answer; Find throws if there is none.
                        messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        Find<Button>(f, (string)answer).PerformClick();
                    }
                    else if (answer is Action<Form>)
                    {
                        ((Action<Form>)answer)(f);
                    }
                    else
                    {
                        foreach (Control c in f.Controls)
                        {
                            // Any other modal is handled as a file dialog. The path goes into its
                            // editable combo box, and the button pressed is Save when the title is
                            // Save As and Open otherwise.
                            if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown) c.Text = (string)answer;
                        }
                        Find<Button>(f, f.Text == "Save As" ? "Save" : "Open").PerformClick();
                    }
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                // Disposing stops the timer, so dialogs opened after act returns are not answered
                // by this call.
                timer.Dispose();
            }
            // A leftover answer means fewer dialogs opened than expected.
            Assert.Empty(queue);
            Assert.DoesNotContain(messages, m => m.StartsWith("unanswered: "));
            return messages;
        }

        static T Find<T>(Control parent, string text) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                // Only direct children are searched; a null text matches the first control of type
                // T.
                if (c is T && (text == null || c.Text == text)) return (T)c;
            }
            throw new InvalidOperationException("no " + typeof(T).Name + " " + text + " in " + parent.Text);
        }

        public static T Get<T>(object owner, string field)
        {
            // Finds a public or non-public instance field by name. An unknown name makes GetField
            // return null, and the call then throws.
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public static void Click(object owner, string button)
        {
            // OnClick, as the button's click reaches it; PerformClick skips a hidden button.
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<Button>(owner, button), new object[] { EventArgs.Empty });
        }

        public static DataTable Query(string sql, params object[] values)
        {
            var dbc = new DataConnection();
            var cmd = new MySqlCommand(sql, dbc.GetConn());
            // Values bind by position to @p0, @p1 and so on.
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
            var dt = new DataTable();
            new MySqlDataAdapter(cmd).Fill(dt);
            dbc.Close();
            return dt;
        }

        public static string Tag()
        {
            // The first 10 of the GUID's 32 hex digits.
            return Guid.NewGuid().ToString("N").Substring(0, 10);
        }
    }
}
