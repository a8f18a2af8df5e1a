/*
 * Holds one rate record as seventeen string properties, amounts and My_date included. Any
 * arithmetic or date handling therefore needs parsing first, and the format of each value is
 * whatever the code that filled it used.
 */
namespace VelvaTro
{
    public class RaterecordModel
    {
        public string Cangchudanwei { get; set; }
        public string Cangchufee { get; set; }
        public string Cangchuliuliangfee { get; set; }
        public string Customer_name { get; set; }
        public string Feibiaozhun { get; set; }
        public string Hejifee { get; set; }
        public string Instock_chache { get; set; }
        public string Instock_chacherenli { get; set; }
        public string Instock_renli { get; set; }
        public string Instockdanwei { get; set; }
        public string My_date { get; set; }
        public string Oustockdanwei { get; set; }
        public string Outstockchache { get; set; }
        public string Outstockchacherenli { get; set; }
        public string Outstockrenli { get; set; }
        public string Taoxiang20 { get; set; }
        public string Taoxiang40 { get; set; }
    }
}
