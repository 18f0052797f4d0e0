/*
 * Lets a property grid show an HciPayloadItem as one editable line and parse that line back.
 * ConvertTo writes Name, Len and Value separated by commas. ConvertFrom splits the text on the
 * colons and commas of that layout and takes the byte order from the item of the same name in the
 * grid's array. It then reads the value through CustomIntConverter and rejects values wider than
 * the field's length in bytes. A FormatException reaches the caller, while other parse failures
 * fall back to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace WelteZo
{
    public class HciPayloadItemConverter : ExpandableObjectConverter
    {
        public override Boolean CanConvertTo(
                                             ITypeDescriptorContext context,
                                             Type destinationType)
        {
            if (destinationType == typeof(String))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }
        public override Object ConvertTo(
                                         ITypeDescriptorContext context,
                                         CultureInfo culture,
                                         Object value,
                                         Type destinationType)
        {
            if (destinationType == typeof(String) && value is HciPayloadItem)
            {
                HciPayloadItem myPayloadItem = (HciPayloadItem)value;
                // ConvertFrom reads this same layout back, so the name must contain no colon or
                // comma.
                return "Name: " + myPayloadItem.Name
                                + ", Len: "
                                + myPayloadItem.Length
                                + ", Value: "
                                + myPayloadItem.Value;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(
                                            ITypeDescriptorContext context,
                                            Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }
        public override object ConvertFrom(
                                           ITypeDescriptorContext context,
                                           CultureInfo culture,
                                           object value)
        {
            if (value is string)
            {
                CustomIntConverter uintConverter = new CustomIntConverter();
                try
                {
                    int start;
                    int end;
                    string asciiLength;
                    string name;
                    string payloadItemValue;
                    string s = (string)value;
                    start = s.IndexOf(':');
                    end = s.IndexOf(',');
                    if (start != -1 && end != -1)
                    {
                        // For Name: Foo, Len: 2, Value: 0x1234 the first colon and comma enclose
                        // Foo, and the next pair, searched after that comma, enclose 2. Everything
                        // after the third colon, 0x1234, becomes the value, so a comma inside the
                        // value does not cut it.
                        name = s.Substring(start + 1, (end - start - 1));
                        start = s.IndexOf(':', end + 1);
                        end = s.IndexOf(',', end + 1);
                        asciiLength = s.Substring(start + 1, (end - start - 1));
                        start = s.IndexOf(':', end + 1);
                        end = s.IndexOf(',', end + 1);
                        payloadItemValue = s.Substring(start + 1).Trim();

                        // The byte order carries over only when the grid's edited object is an
                        // array of items; otherwise the new item keeps its default.
                        HciPayloadItem[] gridItems = context.Instance as HciPayloadItem[];
                        HciPayloadItem compareItem = null;
                        if (gridItems != null)
                        {
                            foreach (HciPayloadItem item in gridItems)
                            {
                                // The loop does not stop at a match, so with duplicate names the
                                // last one wins.
                                if (item.Name.Equals(name.Trim()))
                                {
                                    compareItem = item;
                                }
                            }
                        }
                        HciPayloadItem newItem = new HciPayloadItem();
                        newItem.Length = int.Parse(asciiLength);
                        newItem.Name = name.Trim();
                        if (compareItem != null)
                        {
                            newItem.ByteOrder = compareItem.ByteOrder;
                        }

                        // CustomIntConverter returns a UInt32 or a Byte, and Convert.ToUInt32
                        // widens either. A null context is enough, since a string input never
                        // reaches its use of the context.
                        newItem.Value = Convert.ToUInt32(uintConverter.ConvertFrom(null, CultureInfo.CurrentCulture, payloadItemValue));
                        // Four or more bytes cover the whole UInt32, so only shorter fields are
                        // range checked.
                        if (newItem.Length < 4)
                        {
                            UInt32 maxValue = 0;
                            for (int i = 0; i < newItem.Length; i++)
                            {
                                // Each pass adds one byte of ones. Length 2 gives 0xFFFF, so a
                                // value of 0x12345 leaves an overflow of 0x10000 and is rejected.
                                // Length 0 leaves the mask at zero, so any nonzero value is
                                // rejected.
                                maxValue <<= 8;
                                maxValue |= 0xff;
                            }
                            UInt32 overflow = newItem.Value & ~maxValue;
                            if (overflow != 0)
                            {
                                newItem.Value = newItem.Value & maxValue;
                                // A FormatException, this one or that of a malformed length, reaches
                                // the caller with its reason. Any other exception is swallowed by the
                                // catch below, and control falls through to base.ConvertFrom.
                                throw new FormatException("The value is too big: This field has a size of "
                                                          + newItem.Length + " Byte(s)");
                            }
                        }
                        return newItem;
                    }
                }
                catch (FormatException)
                {
                    throw;
                }
                catch (Exception)
                {
                }
            }
            // This is reached when the text has no colon or comma, or when parsing failed with an
            // error other than a FormatException.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
