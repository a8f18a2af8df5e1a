/*
 * Holds an inbound order's header as six strings. The customer and staff are kept as fk_ values,
 * not objects.
 */
namespace VelvaTro
{
    public class InstockModel
    {
        public string Instock_remark { get; set; }
        public string fk_customer_pk { get; set; }
        public string fk_staff_pk { get; set; }
        public string instock_date { get; set; }
        public string instock_number { get; set; }
        public string instock_pk { get; set; }
    }
}
