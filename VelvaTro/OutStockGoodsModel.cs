/*
 * Carries the four string fields passed to OutStockGoodsBLL's paged query and count.
 */
namespace VelvaTro
{
    public class OutStockGoodsModel
    {
        public string Fk_goods_pk { get; set; }
        public string Fk_outstock_pk { get; set; }
        public string Goods_name { get; set; }
        public string Outstock_goods_flag { get; set; }
    }
}
