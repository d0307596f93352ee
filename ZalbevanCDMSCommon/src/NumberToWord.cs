/*
 * Turns a money amount into Indian-style words: the amount is rounded to paise, split into rupees
 * and paise, and each part is spelled by the recursive Words, which takes off crores, lakhs,
 * thousands and hundreds in turn.
 */
using System;

namespace Zalbevan.CDMS.Common
{
    /// <summary>
    /// An amount in words, Indian style (lakh, crore), for invoices:
    /// 123456.50 gives "Rupees One Lakh Twenty Three Thousand Four Hundred Fifty Six and Fifty Paise Only".
    /// </summary>
    public static class NumberToWord
    {
        private static readonly string[] ones = { "", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        private static readonly string[] tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

        public static string ConvertNumberToWord(decimal amount)
        {
            bool negative = amount < 0;
            // Math.Round on a decimal rounds halves to even, so 2.345 becomes 2.34 before the
            // split.
            amount = Math.Round(Math.Abs(amount), 2);
            long rupees = (long)Math.Floor(amount);
            int paise = (int)((amount - rupees) * 100);
            // Words(0) gives an empty string, so zero rupees needs the explicit "Zero".
            string words = "Rupees " + (rupees == 0 ? "Zero" : Words(rupees));
            if (paise > 0)
                words += " and " + Words(paise) + " Paise";
            return (negative ? "Minus " : string.Empty) + words + " Only";
        }

        public static string ConvertNumberToWord(double amount)
        {
            // Casting a NaN, infinite or out-of-range double to decimal throws OverflowException.
            return ConvertNumberToWord((decimal)amount);
        }

        private static string Words(long n)
        {
            string s = string.Empty;
            if (n >= 10000000)
            {
                // The crore count is spelled recursively, so counts above 99 still read right:
                // 1,000,000,000 gives "One Hundred Crore".
                s += Words(n / 10000000) + " Crore ";
                n %= 10000000;
            }
            if (n >= 100000)
            {
                s += Words(n / 100000) + " Lakh ";
                n %= 100000;
            }
            if (n >= 1000)
            {
                s += Words(n / 1000) + " Thousand ";
                n %= 1000;
            }
            if (n >= 100)
            {
                s += ones[n / 100] + " Hundred ";
                n %= 100;
            }
            // Below 20 the ones table is used whole; for 45 this step adds "Forty", and the next
            // step takes "Five" from ones.
            if (n >= 20)
            {
                s += tens[n / 10] + " ";
                n %= 10;
            }
            if (n > 0)
                s += ones[n] + " ";
            return s.Trim();
        }
    }
}
