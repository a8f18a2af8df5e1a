/*
 * Passes backup-record inserts, paged queries and counts through to a single DataBaseBackupDAL
 * owned by the instance, returning the DAL's results untouched.
 */
using JALVIVEX;
using VelvaTro;
using System.Data;

namespace LORRIRIA
{
    /// <summary>
    /// 数据库备份记录，调用DataBaseBackupDAL
    /// </summary>
    public class DataBaseBackupBLL
    {
        private DataBaseBackupDAL _dataBaseBackupDal;
        public DataBaseBackupBLL()
        {
            _dataBaseBackupDal = new DataBaseBackupDAL();
        }
        /// <summary>
        /// 添加备份记录
        /// </summary>
        public int Insert(DataBaseBackupModel model)
        {
            return _dataBaseBackupDal.Insert(model);
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        public DataTable Select(DataBaseBackupModel model, int pageindex, int pagesize)
        {
            return _dataBaseBackupDal.Select(model, pageindex, pagesize);
        }
        /// <summary>
        /// 查询数据条数
        /// </summary>
        public int SelectPageCount(DataBaseBackupModel model)
        {
            // The public name differs from the DAL member it calls. It returns whatever
            // SelectDataCount gives for the same filter model.
            return _dataBaseBackupDal.SelectDataCount(model);
        }
    }
}
