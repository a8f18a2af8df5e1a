/*
 * Passes a customer-name lookup to the CustomerDAL that each instance creates and returns that
 * call's customer number unchanged, with no checking here.
 */
using JALVIVEX;

namespace LORRIRIA
{
    /// <summary>
    /// 客户，调用CustomerDAL
    /// </summary>
    public class CustomerBLL
    {
        private CustomerDAL _customerDal;
        public CustomerBLL()
        {
            _customerDal = new CustomerDAL();
        }
        /// <summary>
        /// 根据客户名称查询客户编号
        /// </summary>
        public string SelectCustomerNumberByName(string customername)
        {
            return _customerDal.SelectCustomerNumberByName(customername);
        }
    }
}
