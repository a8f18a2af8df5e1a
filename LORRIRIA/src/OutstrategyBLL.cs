/*
 * Forwards out-stock strategy records to one OutstrategyDal built in the constructor. Records are
 * inserted from a model and then read or deleted by out-stock number. The second Delete overload
 * also takes a goods number, and the compiler picks an overload from the number of string
 * arguments. updatestate is keyed by a stock_pk string instead.
 */
using JALVIVEX;
using VelvaTro;
using System.Data;

namespace LORRIRIA
{
    public class OutstrategyBLL
    {
        private OutstrategyDal _outstrategyDal;
        public OutstrategyBLL()
        {
            _outstrategyDal = new OutstrategyDal();
        }
        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(OutstrategyModel model)
        {
            return _outstrategyDal.Insert(model);
        }
        /// <summary>
        /// 根据出库单号删除记录
        /// </summary>
        /// <param name="fk_outstock_number"></param>
        /// <returns></returns>
        public int Delete(string fk_outstock_number)
        {
            return _outstrategyDal.Delete(fk_outstock_number);
        }
        /// <summary>
        /// 根据出库单号查询挑选的库位
        /// </summary>
        /// <param name="fk_outstock_number"></param>
        /// <returns></returns>
        public DataTable selectKuwei(string fk_outstock_number)
        {
            return _outstrategyDal.selectKuwei(fk_outstock_number);
        }

        public int updatestate(string stock_pk)
        {
            return _outstrategyDal.updatestate(stock_pk);
        }
        /// <summary>
        /// Takes the goods number along with the out-stock number, in the same order, where the
        /// one-argument Delete above passes only the number.
        /// </summary>
        public int Delete(string fk_outstock_number,string goodsNumber)
        {
            return _outstrategyDal.Delete(fk_outstock_number, goodsNumber);
        }
    }
}
