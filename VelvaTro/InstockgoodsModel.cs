/*
 * Holds one inbound goods line with all eleven fields as strings, so counts and dates reach
 * callers as unparsed text that they must convert themselves.
 */
namespace VelvaTro
{
    public class InstockgoodsModel
    {
        public string fk_goods_pk { get; set; }
        public string fk_instock_pk { get; set; }
        public string instock_goods_date { get; set; }
        public string instock_goods_flag { get; set; }
        public string instock_goods_pk { get; set; }
        public string instock_goods_spec { get; set; }
        public string instock_goods_xiehuo { get; set; }
        public string instock_parent { get; set; }
        public string instock_sdcount { get; set; }
        public string instock_taoxiang { get; set; }
        public string instock_ydcount { get; set; }
    }
}
