/*
 * Hands each outbound log record to an OutGoodsLogDAL created with the instance and returns that
 * call's int result unchanged.
 */
using JALVIVEX;
using VelvaTro;

namespace LORRIRIA
{
    /// <summary>
    /// 出入库记录，调用OutGoodsLogDAL
    /// </summary>
    public class OutGoodsLogBLL
    {
        private OutGoodsLogDAL _outGoodsLogDal;
        public OutGoodsLogBLL()
        {
            _outGoodsLogDal = new OutGoodsLogDAL();
        }
        /// <summary>
        /// 添加出入库记录
        /// </summary>
        public int Insert(OutGoodsLogModel model)
        {
            return _outGoodsLogDal.Insert(model);
        }
    }
}
