/*
 * Country entry with two- and three-letter codes, a numeric code, a name, a phone code and a flag
 * for use in transactions.
 */
namespace BRIROREN.Common.Interface
{
    public class CountryIssuance
    {
        public int Id { get; set; }
        public string CountryTwoCode { get; set; }
        public string CountryName { get; set; }
        public string CountryThreeCode { get; set; }
        public int CountryNumCode { get; set; }
        public string CountryPhoneCode { get; set; }
        public bool UsableForTransaction { get; set; }
    }
}
