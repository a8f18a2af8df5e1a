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
    }
}
