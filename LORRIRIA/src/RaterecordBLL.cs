/*
 * Passes rate-record operations to a RaterecordDAL created by the field initializer. Select and
 * SelectDataCount take the same model and date range, so the count matches the rows being paged.
 * Delete and selectRecord are both keyed by customer name and a single date.
 */
using System.Linq;
using VelvaTro;
using JALVIVEX;
using System.Data;

namespace LORRIRIA
{
    public class RaterecordBLL
    {
        private RaterecordDAL _dal = new RaterecordDAL();

        public int Insert(RaterecordModel model)
        {
            return _dal.Insert(model);
        }

        public DataTable Select(RaterecordModel model, int pageindex, int pagesize, string begindate, string enddate)
        {
            return _dal.Select(model,pageindex,pagesize,begindate,enddate);
        }
        public int SelectDataCount(RaterecordModel model,string begindate,string enddate)
        {
            return _dal.SelectDataCount(model,begindate,enddate);
        }
        /// <summary>
        /// Takes the customer name and date range as separate strings, not a model, and has no
        /// paging arguments.
        /// </summary>
        public DataTable excelImport(string customerName,string begindate,string enddate)
        {
            return _dal.excelImport(customerName,begindate,enddate);
        }

        public int Delete(string customerName, string mydate)
        {
            return _dal.Delete(customerName,mydate);
        }

        public DataTable selectRecord(string customerName, string mydate)
        {
            return _dal.selectRecord(customerName,mydate);
        }
    }
}
