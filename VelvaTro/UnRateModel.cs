/*
 * Holds one record with its image as raw bytes in Myimage and its amount as text in Myamount.
 */
namespace VelvaTro
{
    public class UnRateModel
    {
        public string Cratedate { get; set; }
        public string CustomerName { get; set; }
        public string Myamount { get; set; }
        public byte[] Myimage { get; set; }
        public string Name { get; set; }
        public string Unrate_pk { get; set; }
    }
}
