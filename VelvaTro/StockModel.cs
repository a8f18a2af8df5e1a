/*
 * Holds one stock row entirely as strings, Loaction_surplus and Stock_pk included, whereas
 * OutstrategyModel types those two as int.
 */
namespace VelvaTro
{
    public class StockModel
    {
        public string CustomerName { get; set; }
        public string Fk_goods_pk { get; set; }
        public string Fk_location_pk { get; set; }
        public string Fk_staff_pk { get; set; }
        public string GoodsName { get; set; }
        public string Loaction_surplus { get; set; }
        public string Location_count { get; set; }
        public string Mybiaozhi { get; set; }
        public string Stock_date { get; set; }
        public string Stock_flag { get; set; }
        public string Stock_pk { get; set; }
    }
}
