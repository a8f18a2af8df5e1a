using JALVIVEX;
using VelvaTro;
using System.Data;
namespace LORRIRIA
{
    /// <summary>
    /// Wraps CheckStockDAL for stock checks against the live stock table.
    /// </summary>
    public class CheckStockBLL
    {
        private CheckStockDAL checkStockDal;

        /// <summary>
        /// 构造方法，初始化DAL
        /// </summary>
        public CheckStockBLL()
        {
            checkStockDal = new CheckStockDAL();
        }

        /// <summary>
        /// 插入实时库存序列
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(CheckStockModel model)
        {
            return checkStockDal.Insert(model);
        }

        /// <summary>
        /// 查询当前库存数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public DataTable select(CheckStockModel model)
        {
            return checkStockDal.select(model);
        }

        /// <summary>
        /// 根据库存实时表截止时间查询当前所有入库货物
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int selectInStock(CheckStockModel model)
        {
            return checkStockDal.selectInStock(model);
        }

        /// <summary>
        /// 根据库存实时表截止时间查询当前所有出库货物
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int selectOutStock(CheckStockModel model)
        {
            return checkStockDal.selectOutStock(model);
        }
        /// <summary>
        /// 根据库存实时表截止时间查询当前所有移库货物
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int selectMovetStock(CheckStockModel model)
        {
            return checkStockDal.selectMovetStock(model);
        }
        /// <summary>
        /// 根据库存实时表截止时间查询当前所有移库距售货位物
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int selectMovetInStock(CheckStockModel model)
        {
            return checkStockDal.selectMovetInStock(model);
        }
        /// <summary>
        /// 查询最新日期
        /// </summary>
        /// <returns></returns>
        public string selectNewDate()
        {
            return checkStockDal.selectNewDate();
        }
    }
}
