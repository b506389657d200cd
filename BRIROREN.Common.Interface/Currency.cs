namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Lookup row of currency code and description.
    /// </summary>
    public class Currency
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
