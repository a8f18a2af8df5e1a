/*
 * Holds one goods record with every field as a string, keys and units included, so no value is
 * typed or parsed here.
 */
namespace VelvaTro
{
    public class GoodsModel
    {
        public string batch_number { get; set; }
        public string fk_customer_number { get; set; }
        public string goods_name { get; set; }
        public string goods_number { get; set; }
        public string goods_pk { get; set; }
        public string goods_spec { get; set; }
        public string goods_tray { get; set; }
        public string goods_unit { get; set; }
        public string per_unit { get; set; }
    }
}
