/*
 * Checks that backup records written through DataBaseBackupBLL are counted, paged and filtered by
 * part of the file name and by backup date.
 */
using System;
using System.Data;
using LORRIRIA;
using VelvaTro;
using Xunit;

namespace Warehouse.Tests
{
    public class DataBaseBackupTests
    {
        [Fact]
        public void BackupRecordsAreSearchedPagedAndCounted()
        {
            // The random prefix makes the file-name filter match only this run's two records.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var bll = new DataBaseBackupBLL();
            Assert.Equal(1, bll.Insert(new DataBaseBackupModel { FileName = tag + "a.sql", FilePath = "/tmp/" + tag + "a.sql", Backup_date = "2026-01-02" }));
            Assert.Equal(1, bll.Insert(new DataBaseBackupModel { FileName = tag + "b.sql", FilePath = "/tmp/" + tag + "b.sql", Backup_date = "2026-01-03" }));

            var byName = new DataBaseBackupModel { FileName = tag };
            Assert.Equal(2, bll.SelectPageCount(byName));
            // Page 2 with one row per page returns the b record, and its serialnumber of 2 shows
            // that row numbering continues across pages.
            DataTable page2 = bll.Select(byName, 2, 1);
            Assert.Single(page2.Rows);
            Assert.Equal(tag + "b.sql", page2.Rows[0]["filename"]);
            Assert.Equal(2, Convert.ToInt32(page2.Rows[0]["serialnumber"]));

            // Adding the date narrows the two tagged records to the one backed up on that day.
            DataTable byDate = bll.Select(new DataBaseBackupModel { FileName = tag, Backup_date = "2026-01-02" }, 1, 20);
            Assert.Single(byDate.Rows);
            Assert.Equal("/tmp/" + tag + "a.sql", byDate.Rows[0]["filepath"]);
        }
    }
}
