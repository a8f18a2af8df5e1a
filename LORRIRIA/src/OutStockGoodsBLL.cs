/*
 * Forwards the outbound goods-line operations to one OutStockGoodsDAL per instance: paging,
 * counting, saving a DataTable, and the two strategy lookups. It also forwards the two updates for
 * the outgoing quantity. StockCarriageWindow uses those updates in order: first it records the
 * running total, then, once the total is complete, it marks the line as shipped.
 */
using JALVIVEX;
using VelvaTro;
using System.Data;

namespace LORRIRIA
{
    /// <summary>
    /// 出库单商品，调用OutStockGoodsDAL
    /// </summary>
    public class OutStockGoodsBLL
    {
        private OutStockGoodsDAL _outStockGoodsDal;
        public int pageindex;
        public OutStockGoodsBLL()
        {
            _outStockGoodsDal = new OutStockGoodsDAL();
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        public DataTable Select(OutStockGoodsModel model, int pageindex, int pagesize)
        {
            return _outStockGoodsDal.Select(model, pageindex, pagesize);
        }
        /// <summary>
        /// 查询数据条数
        /// </summary>
        public int GetDatacount(OutStockGoodsModel model)
        {
            return _outStockGoodsDal.GetDatacount(model);
        }
        /// <summary>
        /// 保存或者更新
        /// </summary>
        public int saveOrUpdate(DataTable dt)
        {
            return _outStockGoodsDal.saveOrUpdate(dt);
        }
        /// <summary>
        /// 先进先出
        /// </summary>
        public DataTable findBystrategyXIXO(string fk_goods_pk)
        {
            return _outStockGoodsDal.findBystrategyXIXO(fk_goods_pk);
        }
        /// <summary>
        /// 后进先出
        /// </summary>
        public DataTable findBystrategyHIXO(string fk_goods_pk)
        {
            return _outStockGoodsDal.findBystrategyHIXO(fk_goods_pk);
        }
        /// <summary>
        /// 修改出库单商品出库数量
        /// </summary>
        public int UpdataOutsock_goods(int goods_outcount, int outstock_pk)
        {
            return _outStockGoodsDal.UpdataOutsock_goods(goods_outcount, outstock_pk);
        }
        /// <summary>
        /// 将出库单商品标记为已出库
        /// </summary>
        public int UpdataOutsock_goods(int outstock_pk)
        {
            return _outStockGoodsDal.UpdataOutsock_goods(outstock_pk);
        }
    }
}
