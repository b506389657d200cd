/*
 * Lookup entry pairing a consent source type code with its description and numeric Id.
 */
namespace BRIROREN.Common.Interface
{
    public class ConsentSourceType
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
