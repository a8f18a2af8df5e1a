/*
 * Holds one outbound log entry as strings. StockCarriageWindow fills the name, count, timestamp,
 * order number, location, state and Beizhu, and leaves Begindate, Enddate, Huowumingcheng and
 * Kehumingcheng unset.
 */
namespace VelvaTro
{
    public class OutGoodsLogModel
    {
        public string Begindate { get; set; }
        public string Beizhu { get; set; }
        public string Enddate { get; set; }
        public string Fk_location_pk { get; set; }
        public string Huowumingcheng { get; set; }
        public string Kehumingcheng { get; set; }
        public string Outgoods_count { get; set; }
        public string Outgoods_date { get; set; }
        public string Outgoods_name { get; set; }
        public string Outstock_number { get; set; }
        public string Stock_state { get; set; }
    }
}
