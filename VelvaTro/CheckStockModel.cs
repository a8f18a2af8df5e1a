/*
 * Carries one stock-check entry as four strings, and nothing here parses the date or the count.
 */
namespace VelvaTro
{
    public class CheckStockModel
    {
        public string Checkdate { get; set; }
        public string GoodsCount { get; set; }
        public string GoodsLoaction { get; set; }
        public string GoodsNumber { get; set; }
    }
}
