/*
 * Holds a customer record as plain string properties, contract dates and contact fields included,
 * so any conversion is left to whoever fills or reads it.
 */
namespace VelvaTro
{
    public class CustomerModel
    {
        public string customer_name { get; set; }
        public string customer_number { get; set; }
        public string customer_pk { get; set; }
        public string pact_end { get; set; }
        public string pact_number { get; set; }
        public string pact_start { get; set; }
        public string person_email { get; set; }
        public string person_name { get; set; }
        public string person_phone { get; set; }
        public string storage_address { get; set; }
        public string storage_area { get; set; }
    }
}
