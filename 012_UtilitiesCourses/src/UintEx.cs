using System;
using System.Text;

namespace Utilities.Extensions
{
    public static class UintEx
    {
        // interleaved 2 of 5: N narrow, W wide element of each digit
        private static readonly string[] CODE25 = { "NNWWN", "WNNNW", "NWNNW", "WWNNN", "NNWNW", "WNWNN", "NWWNN", "NNNWW", "WNNWN", "NWNWN" };

        /// <summary>
        /// Appends a check digit: the digits weighted 3, 1, 3, ... from the right, to a multiple of 10.
        /// </summary>
        public static uint WithChecksum(this uint number)
        {
            return number * 10 + CheckDigit(number);
        }

        public static bool ChecksumFails(uint checksummedNumber)
        {
            return checksummedNumber % 10 != CheckDigit(checksummedNumber / 10);
        }

        private static uint CheckDigit(uint number)
        {
            uint sum = 0;
            for (uint weight = 3; number > 0; number /= 10, weight = 4 - weight)
            {
                sum += number % 10 * weight;
            }
            return (10 - sum % 10) % 10;
        }

        /// <summary>
        /// The number in the base of the alphabet's length, most significant digit first.
        /// </summary>
        public static string ToBaseX(this uint number, char[] alphabet)
        {
            uint radix = (uint)alphabet.Length;
            var digits = new StringBuilder();
            do
            {
                digits.Insert(0, alphabet[number % radix]);
                number /= radix;
            } while (number > 0);
            return digits.ToString();
        }

        /// <summary>
        /// An SVG image of the number as an interleaved 2 of 5 barcode of the given count of digits.
        /// </summary>
        public static string Code2of5Svg(this uint number, int digits)
        {
            string code = number.ToString("D" + digits);
            if (code.Length % 2 == 1)
            {
                code = "0" + code;
            }
            var pattern = new StringBuilder("NNNN");
            for (int i = 0; i < code.Length; i += 2)
            {
                string bars = CODE25[code[i] - '0'], spaces = CODE25[code[i + 1] - '0'];
                for (int j = 0; j < 5; j++)
                {
                    pattern.Append(bars[j]).Append(spaces[j]);
                }
            }
            pattern.Append("WNN");

            const int narrow = 2, wide = 5, height = 50;
            var rects = new StringBuilder();
            int x = 0;
            for (int i = 0; i < pattern.Length; i++)
            {
                int width = pattern[i] == 'W' ? wide : narrow;
                if (i % 2 == 0)
                {
                    rects.AppendFormat("<rect x='{0}' y='0' width='{1}' height='{2}' />", x, width, height);
                }
                x += width;
            }
            return string.Format("<svg xmlns='http://www.w3.org/2000/svg' width='{0}' height='{1}' viewBox='0 0 {0} {1}'>{2}</svg>", x, height, rects);
        }
    }
}
