/*
 * Holds one outbound strategy row. Loaction_surplus and Stock_pk are ints here, unlike the string
 * fields of the same names in StockModel, so values moving between the two must be converted.
 */
namespace VelvaTro
{
    public class OutstrategyModel
    {
        public string Fk_goods_number { get; set; }
        public string Fk_instock_date { get; set; }
        public string Fk_outstock_number { get; set; }
        public string Fk_storage_pk { get; set; }
        public string Goods_count { get; set; }
        public int Loaction_surplus { get; set; }
        public string Outstrategy_name { get; set; }
        public string Outstrategy_state { get; set; }
        public int Stock_pk { get; set; }
    }
}
