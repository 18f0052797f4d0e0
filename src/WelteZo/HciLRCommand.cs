using System;
using System.ComponentModel;

namespace WelteZo
{
    /// <summary>
    /// HciLRCommand is one command of the hci command base, ready to be edited and sent to the module.
    /// </summary>
    public class HciLRCommand
    {
        /// <summary>
        /// Creates the command with count new payload items.
        /// </summary>
        public HciLRCommand(int count)
        {
            Payload = new HciPayloadItem[count];
            for (int i = 0; i < count; i++)
            {
                Payload[i] = new HciPayloadItem();
            }
        }

        public string Name { get; set; }

        /// <summary>
        /// The destination endpoint id.
        /// </summary>
        public byte DstID { get; set; }

        /// <summary>
        /// The message id of the command within its endpoint.
        /// </summary>
        public byte MsgID { get; set; }

        public HciPayloadItem[] Payload { get; set; }
    }

    /// <summary>
    /// HciPayloadItem is one payload field of a command with its current value.
    /// </summary>
    [TypeConverter(typeof(HciPayloadItemConverter))]
    public class HciPayloadItem
    {
        public string Name { get; set; }

        public int Length { get; set; }

        [TypeConverter(typeof(CustomIntConverter))]
        public UInt32 Value { get; set; }

        /// <summary>
        /// "LSB first" or "MSB first".
        /// </summary>
        public string ByteOrder { get; set; } = "LSB first";

        public bool HideNumValue { get; set; }
    }
}
