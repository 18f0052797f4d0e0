/*
 * Runs the TypeConverter registered for HciPayloadItem as a property grid would, with the
 * SET_CONFIG payload array as context. A single line sets name, length and value; the value may be
 * hex, binary, octal, decimal or a quoted character. Converting back writes the value in decimal.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Xunit;

namespace WelteZo.Tests
{
    public class PayloadItemConverterTests
    {
        /// <summary>
        /// The context the property grid hands the converter: the command's payload array.
        /// </summary>
        private class PayloadContext : ITypeDescriptorContext
        {
            public object Instance { get; set; }
            public IContainer Container => null;
            public PropertyDescriptor PropertyDescriptor => null;
            public object GetService(Type serviceType) => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
        }

        private readonly TypeConverter converter = TypeDescriptor.GetConverter(typeof(HciPayloadItem));

        private readonly PayloadContext context = new PayloadContext();

        public PayloadItemConverterTests()
        {
            Backend.Instance.loadHciCmdBase(BackendRecorder.ExampleCatalogue);
            // Each test gets a fresh instance with the catalogue loaded. ByteOrder is not in the
            // text, so the expected MSB first for Address must come from this array.
            context.Instance = Backend.Instance.findEnpointIdAndOpCodeByNames("SYSTEM", "SET_CONFIG").Payload;
        }

        [Theory]
        [InlineData("0x1F", 0x1Fu)]
        [InlineData("0b101", 5u)]
        [InlineData("0o17", 15u)]
        [InlineData("200", 200u)]
        [InlineData("'A'", 65u)]
        public void PayloadItemIsEditedAsOneLine(string value, uint expected)
        {
            HciPayloadItem item = (HciPayloadItem)converter.ConvertFrom(context, CultureInfo.InvariantCulture,
                                                                        "Name: Address, Len: 4, Value: " + value);
            Assert.Equal(expected, item.Value);
            Assert.Equal("MSB first", item.ByteOrder);
            Assert.Equal("Name: Address, Len: 4, Value: " + expected, converter.ConvertToString(context, item));
        }

        [Fact]
        public void ValueTooBigForItsLengthIsRefused()
        {
            // A one-byte item holds at most 255, so 0x100, which is 256, is refused with a
            // FormatException.
            FormatException e = Assert.Throws<FormatException>(() => converter.ConvertFrom(context, CultureInfo.InvariantCulture,
                                                                                           "Name: Mode, Len: 1, Value: 0x100"));
            Assert.Contains("too big", e.Message);
        }
    }
}
