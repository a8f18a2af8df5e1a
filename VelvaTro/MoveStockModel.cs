/*
 * Holds a stock move's header as six strings, among them its number, date, state and staff key.
 */
namespace VelvaTro
{
    public class MoveStockModel
    {
        public string fk_staff_pk { get; set; }
        public string movestock_bz { get; set; }
        public string movestock_date { get; set; }
        public string movestock_number { get; set; }
        public string movestock_pk { get; set; }
        public string movestock_state { get; set; }
    }
}
