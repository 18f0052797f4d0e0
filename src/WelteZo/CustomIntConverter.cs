/*
 * Converts between strings and unsigned integers for property editing. Text is tried in a fixed
 * order: 0x hex, 0b binary, 0o octal, a quoted character, plain decimal, and finally the code of
 * the first character. Each input therefore yields a UInt32 or a Byte. Each prefixed parser checks
 * its digits against a static regular expression before converting, so the digit count is bounded
 * before parsing. In the other direction, UInt32, Int32 and Byte values are written as 0x hex,
 * which ConvertFrom reads back through the hex branch.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace WelteZo
{
    internal class CustomIntConverter : TypeConverter
    {

        /// <summary>
        /// Up to eight hex digits always fit in a UInt32, so UInt32.Parse cannot overflow after
        /// this pattern matches.
        /// </summary>
        private static readonly Regex hexRegEx = new Regex("^[0-9a-fA-F]{1,8}$", RegexOptions.Compiled);
        private static readonly Regex binRegEx = new Regex("^[01]{1,32}$", RegexOptions.Compiled);
        /// <summary>
        /// Thirty-two binary digits likewise fit, but eleven octal digits can exceed UInt32:
        /// 0o77777777777 passes this pattern, and Convert.ToUInt32 then throws OverflowException.
        /// </summary>
        private static readonly Regex octRegEx = new Regex("^[0-7]{1,11}$", RegexOptions.Compiled);
        /// <summary>
        /// Ten digits pass this pattern even above 4294967295, so 4294967296 makes Convert.ToUInt32
        /// throw OverflowException.
        /// </summary>
        private static readonly Regex decRegEx = new Regex("^[0-9]{1,10}$", RegexOptions.Compiled);

        public override bool CanConvertFrom(
                                            ITypeDescriptorContext context,
                                            Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override Boolean CanConvertTo(
                                             ITypeDescriptorContext context,
                                             Type destinationType)
        {
            if (destinationType == typeof(String))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override Object ConvertTo(
                                         ITypeDescriptorContext context,
                                         CultureInfo culture,
                                         Object value,
                                         Type destinationType)
        {
            // X2 pads to at least two hex digits: 10 gives 0x0A, 300 gives 0x12C, and an Int32 of
            // -1 gives 0xFFFFFFFF.
            if (destinationType == typeof(String) && value.GetType() == typeof(UInt32))
            {
                return String.Format("0x{0:X2}", value);
            }
            if (destinationType == typeof(String) && value.GetType() == typeof(Int32))
            {
                return String.Format("0x{0:X2}", value);
            }
            if (destinationType == typeof(String) && value.GetType() == typeof(Byte))
            {
                return String.Format("0x{0:X2}", value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override Object ConvertFrom(
                                           ITypeDescriptorContext context,
                                           CultureInfo culture,
                                           Object value)
        {
            if (value.GetType() == typeof(string))
            {
                string txt = (string)value;
                UInt32 num = 0;

                // An empty string gives zero rather than an error.
                if (txt != null && txt.Length == 0)
                    return num;

                if (parseHex(txt, out num))
                {
                    return num;
                }
                else if (parseBinary(txt, out num))
                {
                    return num;
                }
                else if (parseOctal(txt, out num))
                {
                    return num;
                }
                else if ((txt.StartsWith("\"") && txt.EndsWith("\""))
                         || (txt.StartsWith("'") && txt.EndsWith("'")))
                {
                    // A lone quote character both starts and ends with a quote, so it returns its
                    // own code, 0x27 for a single quote.
                    if (txt.Length == 1)
                    {
                        return Convert.ToByte(txt[0]);
                    }
                    // For 'A' the leading quote is removed, then the trailing one, leaving A,
                    // which returns 65 as a Byte; a character above 255 makes Convert.ToByte throw
                    // OverflowException.
                    txt = txt.Remove(0, 1);
                    if (txt.Length > 1)
                    {
                        txt = txt.Remove(txt.Length - 1);
                    }

                    return Convert.ToByte(txt[0]);
                }
                else if (txt.Length > 0)
                {
                    if (parseDec(txt, out num))
                    {
                        return num;
                    }

                    // Text that is not plain decimal digits returns the code of its first
                    // character, so A gives 65 and a bare 0x gives 48.
                    return Convert.ToByte(txt[0]);
                }
                else
                {
                    return UInt32.Parse(txt, NumberStyles.HexNumber, culture);
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        private bool parseHex(string input, out UInt32 value)
        {
            bool parsed = false;
            value = 0;

            // The length check rejects a bare prefix, and the prefix test ignores case, so 0X1F is
            // accepted as well as 0x1F.
            if (input != null && input.Length > 2 &&
                input.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                input = input.Substring(2);

                if (hexRegEx.IsMatch(input))
                {
                    value = UInt32.Parse(input, NumberStyles.HexNumber);
                    parsed = true;
                }
            }

            return parsed;
        }

        private bool parseBinary(string input, out UInt32 value)
        {
            bool parsed = false;
            value = 0;

            if (input != null && input.Length > 2 &&
                input.StartsWith("0b", StringComparison.OrdinalIgnoreCase))
            {
                input = input.Substring(2);
                if (binRegEx.IsMatch(input))
                {
                    value = Convert.ToUInt32(input, 2);
                    parsed = true;
                }
            }

            return parsed;
        }

        private bool parseOctal(string input, out UInt32 value)
        {
            bool parsed = false;
            value = 0;

            if (input != null && input.Length > 2 &&
                input.StartsWith("0o", StringComparison.OrdinalIgnoreCase))
            {
                input = input.Substring(2);
                if (octRegEx.IsMatch(input))
                {
                    value = Convert.ToUInt32(input, 8);
                    parsed = true;
                }
            }

            return parsed;
        }

        private bool parseDec(string input, out UInt32 value)
        {
            bool parsed = false;
            value = 0;

            if (input != null && decRegEx.IsMatch(input))
            {
                value = Convert.ToUInt32(input);
                parsed = true;
            }

            return parsed;
        }
    }
}
