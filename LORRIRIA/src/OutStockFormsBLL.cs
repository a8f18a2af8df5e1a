/*
 * Passes outbound-order queries and the completion update by order number to one OutStockFormsDAL
 * per instance, returning its results as they come.
 */
using JALVIVEX;
using VelvaTro;
using System.Data;

namespace LORRIRIA
{
    /// <summary>
    /// 出库单，调用OutStockFormsDAL
    /// </summary>
    public class OutStockFormsBLL
    {
        private OutStockFormsDAL _outStockFormsDal;
        public OutStockFormsBLL()
        {
            _outStockFormsDal = new OutStockFormsDAL();
        }
        /// <summary>
        /// 出库单完成
        /// </summary>
        public int updateOutStockFromNumber(string outstock_number)
        {
            return _outStockFormsDal.updateOutStockFromNumber(outstock_number);
        }
        /// <summary>
        /// 出库单查询
        /// </summary>
        public DataTable Select(OutStockFormsModel model, int pageindex, int pagesize)
        {
            // Program.CreateForm calls this with page 1 and size int.MaxValue so that every match
            // arrives in a single page.
            return _outStockFormsDal.Select(model, pageindex, pagesize);
        }
    }
}
