/*
 * Holds one goods line of a stock move as eight strings, with Oldstock and Newstock kept side by
 * side in the same record.
 */
namespace VelvaTro
{
    public class MoveStockGoods
    {
        public string Fk_goods_pk { get; set; }
        public string Fk_movestock_pk { get; set; }
        public string Id { get; set; }
        public string Movestock_goods_flag { get; set; }
        public string Movestock_goods_nub { get; set; }
        public string Movestock_goods_pk { get; set; }
        public string Newstock { get; set; }
        public string Oldstock { get; set; }
    }
}
