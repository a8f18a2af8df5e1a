/*
 * Describes one backup record that is passed to DataBaseBackupBLL for inserts and filters.
 */
namespace VelvaTro
{
    public class DataBaseBackupModel
    {
        public string Backup_date { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
