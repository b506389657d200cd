using System;

namespace PaymentConversionTool
{
    /// <summary>
    /// Spells an amount in English words for the report footer, for example "123.50" with
    /// "Ringgit Malaysia" gives "One Hundred Twenty Three Ringgit Malaysia And Fifty Sen Only".
    /// </summary>
    public static class NumberToWords
    {
        private static readonly string[] Ones =
        {
            "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen"
        };

        private static readonly string[] Tens =
        {
            "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety"
        };

        private static readonly string[] Scales = { "", " Thousand", " Million", " Billion", " Trillion" };

        /// <summary>
        /// The amount is parsed in the current culture, as decimal.ToString wrote it, and rounded
        /// to two places. With showCents the fraction is spelled as sen; otherwise it is dropped.
        /// </summary>
        public static string Do(string amount, bool showCents, string currencyName)
        {
            decimal value = Math.Round(Math.Abs(decimal.Parse(amount)), 2);
            long whole = (long)decimal.Truncate(value);
            int cents = (int)((value - whole) * 100);

            string words = SpellWhole(whole) + " " + currencyName;
            if (showCents && cents > 0)
            {
                words += " And " + SpellWhole(cents) + " Sen";
            }
            return words + " Only";
        }

        private static string SpellWhole(long number)
        {
            if (number == 0)
                return Ones[0];

            string words = "";
            int scale = 0;
            while (number > 0)
            {
                int group = (int)(number % 1000);
                if (group > 0)
                {
                    words = (SpellHundreds(group) + Scales[scale] + " " + words).Trim();
                }
                number /= 1000;
                scale++;
            }
            return words;
        }

        private static string SpellHundreds(int number)
        {
            string words = "";
            if (number >= 100)
            {
                words = Ones[number / 100] + " Hundred";
                number %= 100;
            }
            if (number >= 20)
            {
                words += " " + Tens[number / 10];
                number %= 10;
            }
            if (number > 0)
            {
                words += " " + Ones[number];
            }
            return words.Trim();
        }
    }
}
