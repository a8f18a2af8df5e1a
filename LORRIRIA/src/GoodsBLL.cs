/*
 * Passes every goods operation straight through to one GoodsDAL created in the constructor, with
 * no checks or changes of its own. Queries come back as the DAL's DataTable or List<string>, and
 * writes return the DAL's int unchanged. Paged queries take a GoodsModel filter with a page index
 * and size. A caller pairs Select with SelectPageCount on the same model to size its pager.
 */
using JALVIVEX;
using VelvaTro;
using System.Data;
using System.Collections.Generic;
namespace LORRIRIA
{
    public class GoodsBLL
    {
        private GoodsModel model = new GoodsModel();
        /// <summary>
        /// Public and writable, so outside code can swap the DAL after construction; every method
        /// reads this field on each call, so a new value applies to all later calls.
        /// </summary>
        public GoodsDAL _goodsdal;
        public GoodsBLL()
        {
            _goodsdal = new GoodsDAL();
        }
        /// <summary>
        /// 模糊查询
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable Select(GoodsModel model, int pageindex, int pagesize)
        {
            return _goodsdal.Select(model, pageindex, pagesize);
        }

        /// <summary>
        /// Takes a goods number like findByGoodNumber below, but calls the DAL's SelectGoods, a
        /// different method, so the two may not return the same rows.
        /// </summary>
        public DataTable SelectGoods(string goodsNumber)
        {
            return _goodsdal.SelectGoods(goodsNumber);
        }
        /// <summary>
        /// 每页传入返回的数据条数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int SelectPageCount(GoodsModel model)
        {
            // Calls the DAL's SelectDataCount, so it returns whatever count that method gives; no
            // page arithmetic is done here.
            return _goodsdal.SelectDataCount(model);
        }
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(GoodsModel model)
        {
            return _goodsdal.Insert(model);
        }
        /// <summary>
        /// 更新物品信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Updata(GoodsModel model)
        {
            return _goodsdal.Updata(model);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Delete(GoodsModel model)
        {
            return _goodsdal.Delete(model);
        }

        /// <summary>
        /// 根据物品编号查询
        /// </summary>
        /// <param name="goodsNumber"></param>
        /// <returns></returns>
        public DataTable findByGoodNumber(string goodsNumber)
        {
            return _goodsdal.findByGoodNumber(goodsNumber);
        }
        /// <summary>
        /// 根据客户条码查询物品客户编码，物品名称
        /// </summary>
        /// <param name="customernumber">客户编码</param>
        /// <returns></returns>
        public List<string> Select(string customernumber)
        {
            // Overload chosen by its single string argument; Select() and Select(GoodsModel, int,
            // int) share the name but go to different DAL methods.
            return _goodsdal.Select(customernumber);
        }
        public List<string> Select()
        {
            return _goodsdal.Select();
        }
        /// <summary>
        /// 根据物品的客户编码查询物品编码
        /// </summary>
        /// <param name="fk_customer_number"></param>
        /// <returns></returns>
        public List<string> SelectGoodsNumberByCusNumber(string fk_customer_number)
        {
            return _goodsdal.SelectGoodsNumberByCusNumber(fk_customer_number);
        }

        /// <summary>
        /// 根据物品编码查询客户编码 客户编码
        /// </summary>
        /// <param name="goods_number"></param>
        /// <returns></returns>
        public DataTable findcustomerBygoodsNum(string goods_number)
        {
            return _goodsdal.findcustomerBygoodsNum(goods_number);
        }

        /// <summary>
        /// 导出到excel表上面
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public DataTable SelectExcelexport(GoodsModel model)
        {
            // Unlike SelectExcel, this takes no page index or size and hands the DAL only the
            // model.
            return _goodsdal.SelectExcelexport(model);
        }
        public List<string> SelectGoodsNameBycName(string cname)
        {
            return _goodsdal.SelectGoodsNameBycName(cname);
        }


        public DataTable selectcustomerbygoodsNum(string goodsNumber, string customerName)
        {
            return _goodsdal.selectcustomerbygoodsNum(goodsNumber, customerName);
        }

        /// <summary>
        /// Paged counterpart of SelectExcelexport, taking the same model plus page index and size.
        /// </summary>
        public DataTable SelectExcel(GoodsModel model,int pageindex,int pagesize)
        {
            return _goodsdal.SelectExcel(model,pageindex,  pagesize);
        }

        public DataTable selectGoodsByCustomerNumberAndGoodsName(string customerNumber, string goodsName,string goodsNumber, int goodsId)
        {
            // All four filters, including the int goodsId, are passed in the same order they
            // arrive.
            return _goodsdal.selectGoodsByCustomerNumberAndGoodsName(customerNumber,goodsName,goodsNumber,goodsId);
        }
    }
}
