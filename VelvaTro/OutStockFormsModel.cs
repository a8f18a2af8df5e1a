/*
 * Holds an outbound order's header as strings. Program.CreateForm sets only Outstock_number and
 * uses it as the filter for OutStockFormsBLL.Select.
 */
namespace VelvaTro
{
    public class OutStockFormsModel
    {
        public string Fk_customer_pk { get; set; }
        public string Fk_staff_pk { get; set; }
        public string Outstock_count { get; set; }
        public string Outstock_date { get; set; }
        public string Outstock_number { get; set; }
        public string Outstock_pk { get; set; }
        public string Outstock_remark { get; set; }
        public string Outstock_state { get; set; }
    }
}
