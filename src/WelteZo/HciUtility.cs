using System;
using System.Collections.Generic;

namespace WelteZo
{
    /// <summary>
    /// HciUtility holds the CRC-16 of the hci frames and the readers for numbers in payload bytes.
    /// </summary>
    public class HciUtility
    {
        private static HciUtility instance = null;

        //singleton implementation
        private HciUtility() { }

        public static HciUtility GetInstance()
        {
            if (instance == null)
            {
                instance = new HciUtility();
            }
            return instance;
        }

        /// <summary>
        /// Calculates the CRC-16 (X.25: reflected polynomial 0x8408, initial value 0xFFFF, result
        /// complemented) over DstID, MsgID and payload of the frame.
        /// </summary>
        /// <returns>
        /// The two CRC bytes, low byte first.
        /// </returns>
        public List<byte> calcFrameCrcByteList(HciLRFrame frame)
        {
            List<byte> data = new List<byte>();
            data.Add(frame.DstID);
            data.Add(frame.MsgID);
            data.AddRange(frame.Payload);
            UInt16 crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (UInt16)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
                }
            }
            crc = (UInt16)~crc;
            return new List<byte> { (byte)crc, (byte)(crc >> 8) };
        }

        /// <summary>
        /// Checks the CRC bytes of the frame against the calculated ones.
        /// </summary>
        public bool IsCrcOK(HciLRFrame frame)
        {
            List<byte> crc = calcFrameCrcByteList(frame);
            return frame.Crc.Count == crc.Count && frame.Crc[0] == crc[0] && frame.Crc[1] == crc[1];
        }

        public byte getUInt8(List<byte> bytes)
        {
            return bytes[0];
        }

        public UInt16 getUInt16(List<byte> bytes)
        {
            return (UInt16)getUInt(bytes, 2, false);
        }

        public UInt32 getUInt24(List<byte> bytes)
        {
            return getUInt(bytes, 3, false);
        }

        public UInt32 getUInt32(List<byte> bytes)
        {
            return getUInt(bytes, 4, false);
        }

        public UInt16 getUInt16Reverse(List<byte> bytes)
        {
            return (UInt16)getUInt(bytes, 2, true);
        }

        public UInt32 getUInt24Reverse(List<byte> bytes)
        {
            return getUInt(bytes, 3, true);
        }

        public UInt32 getUInt32Reverse(List<byte> bytes)
        {
            return getUInt(bytes, 4, true);
        }

        /// <summary>
        /// Reads a number of length bytes, MSB first or, with lsbFirst, LSB first.
        /// </summary>
        private UInt32 getUInt(List<byte> bytes, int length, bool lsbFirst)
        {
            UInt32 value = 0;
            for (int i = 0; i < length; i++)
            {
                value = (value << 8) | bytes[lsbFirst ? length - 1 - i : i];
            }
            return value;
        }

        /// <summary>
        /// Keeps the value of a payload item within its length, as the payload item converter does.
        /// </summary>
        public void AdjustPayloadValue(HciPayloadItem item)
        {
            if (item.Length > 0 && item.Length < 4)
            {
                item.Value &= (UInt32)((1 << (8 * item.Length)) - 1);
            }
        }
    }
}
