/*
 * Lookup entry pairing a payment frequency mode code with its description and numeric Id.
 */
namespace BRIROREN.Common.Interface
{
    public class PaymentFrequencyMode
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
