/*
 * Lookup entry pairing a bank account type code with its description and numeric Id.
 */
namespace BRIROREN.Common.Interface
{
    public class BankAccountType
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
