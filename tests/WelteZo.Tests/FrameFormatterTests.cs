/*
 * Checks the text HciLRFrameFormatter builds from analysed frames, using the example catalogue for
 * endpoint, command and field names. It also checks the CRC helper on its own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace WelteZo.Tests
{
    public class FrameFormatterTests
    {
        private readonly BackendRecorder rec = new BackendRecorder();

        /// <summary>
        /// Loads the catalogue into both Backend and the formatter, analyses the bytes with their
        /// last two taken as the CRC, and formats the analysed frame.
        /// </summary>
        private string analyzeAndFormat(params byte[] data)
        {
            Backend backend = Backend.Instance;
            backend.loadHciCmdBase(BackendRecorder.ExampleCatalogue);
            HciLRFrameFormatter formatter = HciLRFrameFormatter.GetInstance();
            formatter.SetHciCommandBase(backend.hciCmdBase);
            backend.AnalyzeByteStream(data, true, false);
            return formatter.FormatHciFrameForOutput(BackendRecorder.Next(rec.Analyzed));
        }

        [Fact]
        public void CrcIsTheX25CheckValue()
        {
            // The CRC covers DstID, MsgID and payload in that order, here the ASCII text
            // 123456789. X.25's check value 0x906E comes low byte first.
            HciLRFrame frame = new HciLRFrame { DstID = (byte)'1', MsgID = (byte)'2' };
            frame.Payload.AddRange(Encoding.ASCII.GetBytes("3456789"));
            Assert.Equal(new List<byte> { 0x6E, 0x90 }, HciUtility.GetInstance().calcFrameCrcByteList(frame));
        }

        [Fact]
        public void FrameShowsCatalogueNamesAndFields()
        {
            // DstID 10 with MsgID 01 names RADIO SEND_DATA. Key's bytes are followed by no number.
            // Data, which has no fixed length, takes what is left before the CRC and is also shown
            // as text.
            string s = analyzeAndFormat(0x10, 0x01, 0x02, 0x34, 0x12, 0x01, 0x48, 0x45, 0x4C, 0x4C, 0x4F, 0x41, 0xA1);
            Assert.StartsWith("Demo-HCI-Frame", s);
            Assert.Contains("[RADIO]", s);
            Assert.Contains("[SEND_DATA]", s);
            Assert.Contains("Port: [1] 02 (0x02)", s);
            Assert.Contains("Key: [2] 34 12 " + Environment.NewLine, s);
            Assert.Contains("Confirmed: [1] 01 (0x01)", s);
            Assert.Contains("Data: [?] 48 45 4C 4C 4F (HELLO)", s);
            Assert.Contains("41 A1  [OK]", s);
        }

        [Fact]
        public void NumbersAreReadInTheirByteOrder()
        {
            string s = analyzeAndFormat(0x01, 0x02, 0xFF, 0x2C, 0x01, 0x11, 0x22, 0x33, 0x44, 0x73, 0x37);
            Assert.Contains("Interval: [2] 2C 01 (0x012C)", s);
            Assert.Contains("Address: [4] 11 22 33 44 (0x11223344)", s);
        }

        [Fact]
        public void MissingOptionalFieldIsLeftOutAndWrongCrcCorrected()
        {
            // After Port and Key only 00 00 is left, and it is read as the CRC. So Confirmed is
            // absent, and the wrong CRC is reported along with the correct one.
            string s = analyzeAndFormat(0x10, 0x01, 0x02, 0x34, 0x12, 0x00, 0x00);
            Assert.DoesNotContain("Confirmed", s);
            Assert.Contains("[Error] (Correct CRC = 65 30 )", s);
        }

        [Fact]
        public void TooShortFrameListsItsErrors()
        {
            string s = analyzeAndFormat(0x01, 0x02);
            Assert.Contains("********* Frame Errors *********" + Environment.NewLine + "Frame too short", s);
        }
    }
}
