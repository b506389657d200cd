/*
 * Sets a label's text and repaints it immediately, so updates show during long-running work.
 */
using System.Windows.Forms;

namespace PaymentConversionTool.Common.Extension
{
    public static class LabelExtensions
    {
        public static void Write(this Label lbl, string text)
        {
            lbl.Text = text;
            lbl.Refresh();
        }
    }
}
