/*
 * Lookup entry pairing a first-party payment validation type code with its description and numeric
 * Id.
 */
namespace BRIROREN.Common.Interface
{
    public class FirstPartyPaymentValidationType
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
