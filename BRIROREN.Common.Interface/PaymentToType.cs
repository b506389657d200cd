namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Lookup row of payment-to type code and description.
    /// </summary>
    public class PaymentToType
    {
        public int Id { get; set; }
        public string PaymentCode { get; set; }
        public string Description { get; set; }
    }
}
