/*
 * Exercises the database backup screen end to end against the shared database. Each test builds
 * the form through Program.CreateForm and shows it inside Ui.Drive, so dialogs raised during
 * startup are caught. It then presses the screen's buttons by field name and checks the results
 * through Ui.Query and the grid's bound DataTable. Rows and dump files carry a per-test Ui.Tag, so
 * each search and file only sees that test's data even though the database outlives the tests.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using LORRIRIA;
using VelvaTro;
using Xunit;

namespace MELBEVEL.Tests
{
    /// <summary>
    /// Serialised with the other screen tests, since they share open forms, the database and, in
    /// one test, the process PATH.
    /// </summary>
    [Collection("screens")]
    public class DataBaseBackUpTests
    {
        static string Backup(Form form, string tag)
        {
            string path = Path.Combine(Path.GetTempPath(), tag + ".sql");
            // Answers the file dialog with path and then two message boxes with OK. Drive fails
            // the test if an answer is left over or a dialog goes unanswered, so the backup must
            // raise exactly these three dialogs.
            Ui.Drive(() => Ui.Click(form.Controls[0], "btn_backup"), path, "OK", "OK");
            return path;
        }

        static Form Open()
        {
            // With no arguments the form's first control is the backup screen, which every test
            // reaches as form.Controls[0].
            Form form = Program.CreateForm(new string[0]);
            // Show runs inside Drive with no answers, so any modal raised while loading is closed
            // and fails the test instead of blocking it.
            Ui.Drive(form.Show);
            return form;
        }

        [Fact]
        public void BackupWritesTheDumpAndRecordsIt()
        {
            string tag = Ui.Tag();
            // Inserts a seed row and deletes every other record, so the dump is taken from a
            // known, non-empty table.
            new DataBaseBackupBLL().Insert(new DataBaseBackupModel { FileName = "seed.sql", FilePath = "/tmp/seed.sql", Backup_date = "2026-01-01" });
            Ui.Query("DELETE FROM tab_databasebackup WHERE filename <> 'seed.sql'");
            using (Form form = Open())
            {
                string path = Backup(form, tag);
                // The dump must hold the history table's own CREATE statement.
                Assert.Contains("CREATE TABLE `tab_databasebackup`", File.ReadAllText(path));
                // Exactly one history row must point at the new file; Assert.Single also fails on
                // a duplicate.
                Assert.Single(Ui.Query("SELECT * FROM tab_databasebackup WHERE filepath=@p0", path).Rows);
                DataTable shown = (DataTable)Ui.Get<DataGridView>(form.Controls[0], "dgv_databasebackup").DataSource;
                // The grid's bound table must already contain the new record, so the screen
                // reloads its list after a backup.
                Assert.Single(shown.Select("filepath='" + path + "'"));
            }
        }

        [Fact]
        public void RestoreBringsBackTheDumpedRows()
        {
            string tag = Ui.Tag();
            // Inserted before the dump, so this row must survive the restore.
            new DataBaseBackupBLL().Insert(new DataBaseBackupModel { FileName = tag + "before", FilePath = "/tmp/x", Backup_date = "2026-01-01" });
            using (Form form = Open())
            {
                string path = Backup(form, tag);
                // Inserted after the dump and absent from the file, so restoring must remove it.
                new DataBaseBackupBLL().Insert(new DataBaseBackupModel { FileName = tag + "after", FilePath = "/tmp/x", Backup_date = "2026-01-01" });
                // The answers are the file path, Yes to the confirmation and OK to the result, so
                // messages[0] is the confirmation text and messages[1] the result text.
                var messages = Ui.Drive(() => Ui.Click(form.Controls[0], "btn_huanyuan"), path, "Yes", "OK");
                Assert.Equal("数据库还原成功！", messages[1]);
            }
            Assert.Single(Ui.Query("SELECT * FROM tab_databasebackup WHERE filename=@p0", tag + "before").Rows);
            Assert.Empty(Ui.Query("SELECT * FROM tab_databasebackup WHERE filename=@p0", tag + "after").Rows);
        }

        [Fact]
        public void AFailedDumpOrRestoreIsReportedAndNotRecorded()
        {
            string path = Path.Combine(Path.GetTempPath(), Ui.Tag() + ".sql");
            string search = Environment.GetEnvironmentVariable("PATH");
            // Points PATH at a directory that does not exist, so any program the screen starts by
            // name cannot be found and both actions fail. The finally block puts the old value
            // back so later tests are unaffected.
            Environment.SetEnvironmentVariable("PATH", "/nonexistent");
            try
            {
                using (Form form = Open())
                {
                    // Failures take the same answers as the success path, and [1] is again the
                    // result box's text.
                    Assert.Equal("数据库备份失败！", Ui.Drive(() => Ui.Click(form.Controls[0], "btn_backup"), path, "OK", "OK")[1]);
                    Assert.Equal("数据库还原失败！", Ui.Drive(() => Ui.Click(form.Controls[0], "btn_huanyuan"), path, "Yes", "OK")[1]);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", search);
            }
            // A failed backup must leave no history row for its path.
            Assert.Empty(Ui.Query("SELECT * FROM tab_databasebackup WHERE filepath=@p0", path).Rows);
        }

        [Fact]
        public void RecordsAreSearchedPagedAndReset()
        {
            string tag = Ui.Tag();
            var bll = new DataBaseBackupBLL();
            // 21 rows, one more than a 20-row page, so a second page holds one row. Only row 0
            // gets its own date, for the date filter below.
            for (int i = 0; i < 21; i++)
            {
                bll.Insert(new DataBaseBackupModel { FileName = tag + i, FilePath = "/tmp/" + tag + i, Backup_date = i == 0 ? "2031-05-06" : "2030-01-01" });
            }
            using (Form form = Open())
            {
                Control screen = form.Controls[0];
                DataGridView grid = Ui.Get<DataGridView>(screen, "dgv_databasebackup");
                Label page = Ui.Get<Label>(screen, "tab_page");
                Ui.Get<TextBox>(screen, "txt_fileName").Text = tag;
                Ui.Click(screen, "btn_checkAll");
                Assert.Equal(20, grid.Rows.Count);
                // 20 rows shown with the label 1 /2 means 21 matches split into pages of 20.
                Assert.Equal("1 /2", page.Text);
                Ui.Click(screen, "btn_nextpage");
                Assert.Equal("2 /2", page.Text);
                Assert.Single(((DataTable)grid.DataSource).Rows);
                // serialnumber counts across pages, so the single row on page two is number 21.
                Assert.Equal(21, Convert.ToInt32(((DataTable)grid.DataSource).Rows[0]["serialnumber"]));
                // Next on the last page stays on page 2.
                Ui.Click(screen, "btn_nextpage");
                Assert.Equal("2 /2", page.Text);
                Ui.Click(screen, "btn_firstpage");
                Assert.Equal("1 /2", page.Text);
                // Leaves the screen on page 2, so the 1 /1 checked after the new search shows that
                // searching starts again at page one.
                Ui.Click(screen, "btn_nextpage");

                Ui.Get<TextBox>(screen, "txt_date").Text = "2031-05-06";
                // Drive with no answers makes an unexpected message box fail the test rather than
                // hang it.
                Ui.Drive(() => Ui.Click(screen, "btn_checkAll"));
                Assert.Equal(tag + "0", ((DataTable)grid.DataSource).Rows[0]["filename"]);
                Assert.Equal("1 /1", page.Text);
                Assert.Single(((DataTable)grid.DataSource).Rows);

                // Reset clears the filter text and reloads all records; with at least these 21
                // rows that is more than one page.
                Ui.Click(screen, "btn_reset");
                Assert.Equal("", Ui.Get<TextBox>(screen, "txt_fileName").Text);
                Assert.True(grid.Rows.Count > 1);
                Assert.NotEqual("1 /1", page.Text);

                // Kept by reference to show that a search with no matches raises one message box
                // and leaves the previous table bound.
                DataTable kept = (DataTable)grid.DataSource;
                Ui.Get<TextBox>(screen, "txt_fileName").Text = tag + "none";
                Assert.Equal(new[] { "没有符合条件的数据！" }, Ui.Drive(() => Ui.Click(screen, "btn_checkAll"), "OK"));
                Assert.Same(kept, grid.DataSource);
            }
        }

        [Fact]
        public void PageCountRoundsUpOnlyPastAFullPage()
        {
            string tag = Ui.Tag();
            // Exactly 20 rows fill one page, so the count must stay 1: 20 / 20 leaves no partial
            // page to round up.
            for (int i = 0; i < 20; i++)
            {
                new DataBaseBackupBLL().Insert(new DataBaseBackupModel { FileName = tag + i, FilePath = "/tmp/x", Backup_date = "2030-01-01" });
            }
            using (Form form = Open())
            {
                Ui.Get<TextBox>(form.Controls[0], "txt_fileName").Text = tag;
                Ui.Click(form.Controls[0], "btn_checkAll");
                Assert.Equal("1 /1", Ui.Get<Label>(form.Controls[0], "tab_page").Text);
            }
        }
    }
}
