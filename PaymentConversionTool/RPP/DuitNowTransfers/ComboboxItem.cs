/*
 * Pairs a text key with an arbitrary object value.
 */
namespace PaymentConversionTool.RPP.DuitNowTransfers
{
    public class ComboboxItem
    {
        public string Key { get; set; }
        public object Value { get; set; }
    }

}
