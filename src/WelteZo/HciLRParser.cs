using System;
using System.Linq;

namespace WelteZo
{
    /// <summary>
    /// HciLRParser turns slip decoded bytes into hci frames and builds the frames of hci commands.
    /// </summary>
    public class HciLRParser
    {
        private static HciLRParser instance = null;

        //singleton implementation
        private HciLRParser() { }

        public static HciLRParser GetInstance()
        {
            if (instance == null)
            {
                instance = new HciLRParser();
            }
            return instance;
        }

        /// <summary>
        /// Parses the bytes of one frame: DstID, MsgID, payload and, with crcIncluded, the two CRC bytes as
        /// received. Without them the CRC is calculated. The data is always already slip decoded.
        /// </summary>
        /// <returns>
        /// The frame; an empty one for no data, one with an error message for too few bytes.
        /// </returns>
        public HciLRFrame parse(byte[] data, bool crcIncluded, bool slipEncoded, object mutexLock)
        {
            HciLRFrame frame = new HciLRFrame();
            lock (mutexLock)
            {
                int crcLength = crcIncluded ? 2 : 0;
                if (data.Length == 0)
                {
                    frame.EmtpyFrame = true;
                }
                else if (data.Length < 2 + crcLength)
                {
                    frame.ErrMesgs.Add("Frame too short: " + data.Length + " byte(s), at least "
                                       + (2 + crcLength) + " needed for Dst, MsgID" + (crcIncluded ? " and CRC" : ""));
                    frame.rawFrame.AddRange(data);
                    frame.slipEncodedFrame = new Slip().EncodeSlipFrame(frame.rawFrame);
                }
                else
                {
                    frame.DstID = data[0];
                    frame.MsgID = data[1];
                    frame.Payload.AddRange(data.Skip(2).Take(data.Length - 2 - crcLength));
                    frame.Crc.AddRange(data.Skip(data.Length - crcLength));
                    completeFrame(frame);
                }
            }
            return frame;
        }

        /// <summary>
        /// Builds the frame of a command: DstID, MsgID and each payload value in its length and byte order.
        /// </summary>
        public HciLRFrame buildHciLRFrame(HciLRCommand cmd)
        {
            HciLRFrame frame = new HciLRFrame();
            frame.DstID = cmd.DstID;
            frame.MsgID = cmd.MsgID;
            foreach (HciPayloadItem item in cmd.Payload)
            {
                bool lsbFirst = item.ByteOrder != null
                                && item.ByteOrder.Equals("LSB first", StringComparison.OrdinalIgnoreCase);
                for (int i = 0; i < item.Length; i++)
                {
                    int byteIdx = lsbFirst ? i : item.Length - 1 - i;
                    frame.Payload.Add(byteIdx < 4 ? (byte)(item.Value >> (8 * byteIdx)) : (byte)0);
                }
            }
            completeFrame(frame);
            return frame;
        }

        /// <summary>
        /// Calculates a missing CRC and fills the raw and the slip encoded frame.
        /// </summary>
        private void completeFrame(HciLRFrame frame)
        {
            if (frame.Crc.Count == 0)
            {
                frame.Crc = HciUtility.GetInstance().calcFrameCrcByteList(frame);
            }
            frame.rawFrame.Add(frame.DstID);
            frame.rawFrame.Add(frame.MsgID);
            frame.rawFrame.AddRange(frame.Payload);
            frame.rawFrame.AddRange(frame.Crc);
            frame.slipEncodedFrame = new Slip().EncodeSlipFrame(frame.rawFrame);
        }
    }
}
