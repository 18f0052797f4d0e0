using System.Collections.Generic;

namespace WelteZo
{
    /// <summary>
    /// HciLRFrame holds one hci frame: destination endpoint, message id, payload and CRC-16, with its raw
    /// and its slip encoded bytes.
    /// </summary>
    public class HciLRFrame
    {
        public byte DstID { get; set; }

        public byte MsgID { get; set; }

        public List<byte> Payload { get; set; } = new List<byte>();

        /// <summary>
        /// The two CRC bytes, low byte first.
        /// </summary>
        public List<byte> Crc { get; set; } = new List<byte>();

        /// <summary>
        /// Dst, MsgID, payload and CRC as they go on the line before slip encoding.
        /// </summary>
        public List<byte> rawFrame { get; set; } = new List<byte>();

        public List<byte> slipEncodedFrame { get; set; } = new List<byte>();

        /// <summary>
        /// What the parser found wrong with the frame.
        /// </summary>
        public List<string> ErrMesgs { get; set; } = new List<string>();

        /// <summary>
        /// True for the empty frame of a wake-up sequence.
        /// </summary>
        public bool EmtpyFrame { get; set; }
    }
}
