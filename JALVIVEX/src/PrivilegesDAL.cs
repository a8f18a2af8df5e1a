/*
 * Reads the privilege tree from tab_privilege: findTopList returns the rows whose
 * privilege_parents is NULL, and findChildById returns the direct children of one id, so callers
 * walk the tree one level at a time.
 */
using System;
using System.Data;
using System.Linq;

namespace JALVIVEX
{
    public class PrivilegesDAL
    {
        DataConnection dbc;
        public PrivilegesDAL()
        {
            dbc = new DataConnection();
        }
        // 得到顶级的节点
        public DataTable findTopList()
        {
            String sql = "select * from tab_privilege where privilege_parents is NULL ";
            return dbc.Table(sql);
        }

        //根据父节点id，找出所有父节点下面的子节点

        public DataTable findChildById(int id)
        {
            String sql = "select * from tab_privilege where privilege_parents= " + id;
            return dbc.Table(sql);
        }



    }
}
