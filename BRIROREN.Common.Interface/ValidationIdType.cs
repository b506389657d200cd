/*
 * Lookup entry pairing a validation ID type code with its description and numeric Id.
 */
namespace BRIROREN.Common.Interface
{
    public class ValidationIdType
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
