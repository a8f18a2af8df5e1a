/*
 * Forwards stock lookups by goods key, month or goods number to one StockDAL per instance, along
 * with the update that writes a location's remaining quantity and flag. StockCarriageWindow lists
 * locations with findLoctionByNumber and then writes the new remainder with updateStockCount.
 */
using JALVIVEX;
using System.Data;

namespace LORRIRIA
{
    /// <summary>
    /// 库存，调用StockDAL
    /// </summary>
    public class StockBLL
    {
        private StockDAL _stockDal;
        public StockBLL()
        {
            _stockDal = new StockDAL();
        }
        /// <summary>
        /// 查询库位剩余最多的月份
        /// </summary>
        public DataTable selectMaxByMoth(string fk_goods_pk)
        {
            return _stockDal.selectMaxByMoth(fk_goods_pk);
        }
        /// <summary>
        /// 根据月份和货物编号查询库存
        /// </summary>
        public DataTable selectbymothAndGoodsNumber(string fk_goods_pk, string mydate)
        {
            return _stockDal.selectbymothAndGoodsNumber(fk_goods_pk, mydate);
        }
        /// <summary>
        /// 查询货物库存总数
        /// </summary>
        public int SelectStockcountBygoods(string goodsNumber)
        {
            return _stockDal.SelectStockcountBygoods(goodsNumber);
        }
        /// <summary>
        /// 根据货物编号查询库位
        /// </summary>
        public DataTable findLoctionByNumber(string goodsNumber)
        {
            return _stockDal.findLoctionByNumber(goodsNumber);
        }
        /// <summary>
        /// 扣除库存的库存数
        /// </summary>
        public int updateStockCount(int loaction_surplus, string stock_flag, int stock_pk)
        {
            return _stockDal.updateStockCount(loaction_surplus, stock_flag, stock_pk);
        }
    }
}
