/*
 * Manages rate settings in tab_ratesset: a paged listing filtered by customer, a matching count, a
 * lookup of one customer's rates, and a batch write-back of an edited DataTable. All methods share
 * one DataConnection created with the class.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using MySql.Data.MySqlClient;
using MySql.Data.Common;
using MySql.Data.Types;

namespace JALVIVEX
{
    /// <summary>
    /// 费率设置
    /// </summary>
    public class RateSetDAL
    {
        /// <summary>
        /// Created once per RateSetDAL and reused. GetDatacount and saveOrUpdate close it after
        /// use.
        /// </summary>
        DataConnection dbc = new DataConnection();
        /// <summary>
        /// 批量更新DB
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int saveOrUpdate(DataTable dt)
        {
            MySqlDataAdapter da = new MySqlDataAdapter("select * from tab_ratesset", dbc.GetConn());//实模式化一个数据库适配器
            MySqlCommandBuilder builder = new MySqlCommandBuilder(da);//创建命令的构建器对象
            int rowAffected = da.Update(dt);//使用数据库中适配器来进行填充时，用于更新DB值
            dbc.GetConn().Close();
            return rowAffected;
        }
     /// <summary>
     /// 查询数据并分页查询
     /// </summary>
     /// <param name="model">model模型类</param>
     /// <param name="pageindex">当前页</param>
     /// <param name="pagesize">每页显示条数</param>
     /// <returns></returns>
        public DataTable Select(VelvaTro.RateSetModel model, int pageindex, int pagesize)
        {
            StringBuilder strSql = new StringBuilder(150);
            strSql.Append("SELECT *,(@rowNO := @rowNo+1) AS serialnumber FROM tab_ratesset,(select @rowNO :=0) b WHERE 1=1 ");
            if (!string.IsNullOrEmpty(model.Customer_pk))//判断对象不为空
            {
                strSql.Append("AND customer_pk like '%" + DataConnection.Escape(model.Customer_pk) + "%'"); //客户编号模糊查询
            }
            strSql.Append(" order by customer_pk");
            strSql.Append(" LIMIT " + ((pageindex - 1) * pagesize) + "," + pagesize);//跳转到相应的页
            return dbc.Table(strSql.ToString());//返回数据集
        }
        /// <summary>
        /// 根据条件查询数据并获取数据的总条数
        /// </summary>
        /// <param name="model">model模型类</param>
        /// <returns></returns>
        public int GetDatacount(VelvaTro.RateSetModel model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT count(*) FROM tab_ratesset WHERE 1=1 ");
            if (!string.IsNullOrEmpty(model.Customer_pk))//判断对象不为空
            {
                strSql.Append("AND customer_pk like '%" + DataConnection.Escape(model.Customer_pk) + "%'");//客户编号模糊查询
            }
            MySqlCommand cmd = new MySqlCommand();//创建命令对象
            cmd.Connection = dbc.GetConn();//传进命令对象
            cmd.CommandText = strSql.ToString();//将输入转换为字符串赋给命令对象
            Object count = cmd.ExecuteScalar();//执行该对象的属性（CommandText）
            cmd.Dispose();//释放MySqlCommand对象
            dbc.Close();//关闭dbc
            return Convert.ToInt32(count);//将count转换为int返回
        }
        /// <summary>
        /// 根据客户查询该客户的所拥有的费率
        /// </summary>
        /// <param name="customer_pk"></param>
        /// <returns></returns>
        public DataTable SelectByCoustomer(string customer_pk)
        {
            string sql = "select * from tab_ratesset where customer_pk='" + DataConnection.Escape(customer_pk) + "'";
            return dbc.Table(sql);
        }
    }
}
