/*
 * Carries only a customer key, as a string.
 */
namespace VelvaTro
{
    public class RateSetModel
    {
        public string Customer_pk { get; set; }
    }
}
