/*
 * Wraps an InstockDAL built in the constructor and forwards inbound-stock queries, counts and
 * updates to it unchanged. Select and GetAllDataCount take the same filter model, so a caller can
 * page rows and size the pager from one filter. Lookups by customer and by in-stock number return
 * the DAL's DataTable or string as is.
 */
using JALVIVEX;
using VelvaTro;
using System.Data;
namespace LORRIRIA
{
    public class InstockBLL
    {
        private InstockDAL _instockdal;
        /// <summary>
        /// Created in the constructor, but Select, GetAllDataCount, Insert and Update each have a
        /// parameter named model that hides this field inside those methods.
        /// </summary>
        public InstockModel model;
        public InstockBLL()
        {
            model = new InstockModel();
            _instockdal = new InstockDAL();
        }

        /// <summary>
        /// 入库模糊查询
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable Select(InstockModel model, int pageindex, int pagesize)
        {
            return _instockdal.Select(model, pageindex, pagesize);
        }

        /// <summary>
        /// 获取表中多少条数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int GetAllDataCount(InstockModel model)
        {
            // Takes the same filter model as Select, so the count matches the rows that Select
            // pages through.
            return _instockdal.GetAllDataCount(model);
        }

        /// <summary>
        /// 入库单查询
        /// </summary>
        /// <returns></returns>
        public DataTable SelectInstocknumber()
        {
            return _instockdal.SelectInstocknumber();
        }


        /// <summary>
        /// 得到最后的三位数
        /// </summary>
        /// <returns></returns>
        public int GetTheLastThreeNumber()
        {
            return _instockdal.GetTheLastThreeNumber();
        }


        /// <summary>
        /// 入库修改
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int Updata(DataTable dt)
        {
            // Distinct from Update below: this one hands the DAL a whole DataTable, while Update
            // takes a single InstockModel.
            return _instockdal.Updata(dt);
        }

        /// <summary>
        /// 查询抬头
        /// </summary>
        /// <returns></returns>
        public DataTable findCustomer()
        {
            return _instockdal.findCustomer();
        }

        /// <summary>
        /// 根据抬头查询入库单
        /// </summary>
        /// <param name="customer"></param>
        /// <returns></returns>
        public DataTable findInstockNumberByCustomer(string customer)
        {
            return _instockdal.findInstockNumberByCustomer(customer);
        }

        /// <summary>
        /// 根据入库单更新入库状态
        /// </summary>
        public void UpdateState(string instocknum)
        {
            // Returns nothing, so the only way a failure in the DAL can reach the caller is as an
            // exception.
            _instockdal.UpdateState(instocknum);
        }

        /// <summary>
        /// 查询客户
        /// </summary>
        /// <param name="instocknum"></param>
        /// <returns></returns>
        public string SelectCustomerbyInstocknum(string instocknum)
        {
            return _instockdal.SelectCustomerbyInstocknum(instocknum);
        }
        /// <summary>
        /// 查询备注
        /// </summary>
        /// <param name="instockNumber"></param>
        /// <returns></returns>
        public string SelectBeizhuByNumber(string instockNumber)
        {
            return _instockdal.SelectBeizhuByNumber(instockNumber);
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(InstockModel model)
        {
            return _instockdal.Insert(model);
        }

        public int Update(InstockModel model)
        {
            return _instockdal.Update(model);
        }

        public int instock(StockModel stockmodel, OutGoodsLogModel outgoodslogmodel, InstockgoodsModel instockgoodsmodel, string instocknum)
        {
            // Forwards the stock, out-goods log and in-stock goods models together with the
            // in-stock number in the order received, returning the DAL's int.
            return _instockdal.instock(stockmodel, outgoodslogmodel, instockgoodsmodel, instocknum);
        }


    }
}
