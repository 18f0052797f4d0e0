using System;
using System.Collections.Generic;

namespace WelteZo
{
    /// <summary>
    /// SlipFrame holds the unescaped data of one slip frame.
    /// </summary>
    public class SlipFrame
    {
        public byte[] slipFrameData { get; set; }
    }

    /// <summary>
    /// Slip encodes and decodes byte streams as in RFC 1055.
    /// </summary>
    public class Slip
    {
        public const byte END = 0xC0;
        public const byte ESC = 0xDB;
        public const byte ESC_END = 0xDC;
        public const byte ESC_ESC = 0xDD;

        /// <summary>
        /// The message of the last frame that could not be decoded.
        /// </summary>
        private String LastError = "";

        public String GetLastError()
        {
            return LastError;
        }

        /// <summary>
        /// Encodes the data as one slip frame: END, the escaped data, END.
        /// </summary>
        public List<byte> EncodeSlipFrame(List<byte> data)
        {
            List<byte> encoded = new List<byte>();
            encoded.Add(END);
            foreach (byte b in data)
            {
                if (b == END)
                {
                    encoded.Add(ESC);
                    encoded.Add(ESC_END);
                }
                else if (b == ESC)
                {
                    encoded.Add(ESC);
                    encoded.Add(ESC_ESC);
                }
                else
                {
                    encoded.Add(b);
                }
            }
            encoded.Add(END);
            return encoded;
        }

        /// <summary>
        /// Takes every complete frame out of the buffer and leaves the unfinished rest in it. A frame with a
        /// bad escape is dropped and its message kept for GetLastError. A run of three or more END bytes is
        /// a wake-up sequence and comes out as one empty frame.
        /// </summary>
        /// <param name="buffer">
        /// The received bytes, shared with the receiver.
        /// </param>
        /// <param name="mutexLock">
        /// The lock that guards the buffer.
        /// </param>
        public List<SlipFrame> DecodeSlipFrame(List<byte> buffer, object mutexLock)
        {
            List<SlipFrame> frames = new List<SlipFrame>();
            lock (mutexLock)
            {
                List<byte> frameData = new List<byte>();
                int consumed = 0;
                int endRun = 0;
                for (int i = 0; i < buffer.Count; i++)
                {
                    if (buffer[i] != END)
                    {
                        endRun = 0;
                        frameData.Add(buffer[i]);
                        continue;
                    }
                    consumed = i + 1;
                    if (++endRun == 3)
                    {
                        frames.Add(new SlipFrame { slipFrameData = new byte[0] });
                    }
                    if (frameData.Count > 0)
                    {
                        try
                        {
                            frames.Add(new SlipFrame { slipFrameData = unescape(frameData) });
                        }
                        catch (SlipFormatException e)
                        {
                            LastError = e.Message;
                        }
                        frameData.Clear();
                    }
                }
                buffer.RemoveRange(0, consumed);
            }
            return frames;
        }

        private byte[] unescape(List<byte> data)
        {
            List<byte> decoded = new List<byte>();
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i] != ESC)
                {
                    decoded.Add(data[i]);
                }
                else if (i + 1 < data.Count && (data[i + 1] == ESC_END || data[i + 1] == ESC_ESC))
                {
                    decoded.Add(data[++i] == ESC_END ? END : ESC);
                }
                else
                {
                    throw new SlipFormatException("Slip format error: ESC (0xDB) followed by "
                                                  + (i + 1 < data.Count ? "0x" + data[i + 1].ToString("X2") : "the frame end"));
                }
            }
            return decoded.ToArray();
        }
    }
}
