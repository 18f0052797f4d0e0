/*
 * Drives the shared Backend through its public calls: loading and saving the catalogue, looking up
 * commands, sending commands, analysing raw and slip-encoded streams, and receiving input in
 * pieces. Callback results are read back with BackendRecorder.Next. xunit builds a new class
 * instance for each test, so each test gets a fresh recorder whose callbacks replace the previous
 * test's.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace WelteZo.Tests
{
    public class BackendTests
    {
        private readonly Backend backend = Backend.Instance;

        private readonly BackendRecorder rec = new BackendRecorder();

        [Fact]
        public void CatalogueLoadsSavesAndKeepsTheLastGoodOne()
        {
            Assert.True(backend.loadHciCmdBase(BackendRecorder.ExampleCatalogue));
            HCI_CMDs loaded = backend.hciCmdBase;
            Assert.Equal(new[] { "SYSTEM", "RADIO" }, loaded.Endpoints.Select(ep => ep.Name));
            string file = Path.GetTempFileName();
            // The XML is unfinished. Loading it fails, and so does loading a missing path; both
            // leave the previous catalogue in place, which is checked by reference.
            File.WriteAllText(file, "<HCI_CMDs><Endpoints>");
            Assert.False(backend.loadHciCmdBase(file));
            Assert.False(backend.loadHciCmdBase(file + ".missing"));
            Assert.Same(loaded, backend.hciCmdBase);
            // Saving and reloading produces a new object, and the length -1 of the fourth RADIO
            // payload item must survive the round trip.
            Assert.True(backend.saveHciCmdBase(file));
            Assert.True(backend.loadHciCmdBase(file));
            File.Delete(file);
            Assert.NotSame(loaded, backend.hciCmdBase);
            Assert.Equal(-1, backend.hciCmdBase.Endpoints[1].WmCommands[0].Payload[3].Length);
        }

        [Fact]
        public void CommandIsFoundByEndpointAndCommandName()
        {
            backend.loadHciCmdBase(BackendRecorder.ExampleCatalogue);
            HciLRCommand cmd = backend.findEnpointIdAndOpCodeByNames("SYSTEM", "SET_CONFIG");
            Assert.Equal(1, cmd.DstID);
            Assert.Equal(2, cmd.MsgID);
            Assert.Equal(new[] { "Mode", "Interval", "Address" }, cmd.Payload.Select(p => p.Name));
            Assert.Equal(new uint[] { 1, 300, 0x11223344 }, cmd.Payload.Select(p => p.Value));
            Assert.Equal("MSB first", cmd.Payload[2].ByteOrder);
            // SEND_DATA exists only under RADIO, so the pair must match; an unknown endpoint also
            // gives null.
            Assert.Null(backend.findEnpointIdAndOpCodeByNames("SYSTEM", "SEND_DATA"));
            Assert.Null(backend.findEnpointIdAndOpCodeByNames("NONE", "PING"));
        }

        [Fact]
        public void SentCommandReachesTheTxCallbackAsFrame()
        {
            backend.loadHciCmdBase(BackendRecorder.ExampleCatalogue);
            HciLRCommand cmd = backend.findEnpointIdAndOpCodeByNames("SYSTEM", "SET_CONFIG");
            // Mode takes one byte in the frame, so only 0xFF of 0x1FF is sent. The frame is 01 02,
            // then Mode FF, Interval 300 as 2C 01, Address MSB first, and CRC 73 37. No byte needs
            // escaping, so slip only adds END at each end.
            cmd.Payload[0].Value = 0x1FF;
            backend.PrepeareAndSendHciLRCmd(cmd);
            HciLRFrame frame = BackendRecorder.Next(rec.Tx);
            byte[] raw = { 0x01, 0x02, 0xFF, 0x2C, 0x01, 0x11, 0x22, 0x33, 0x44, 0x73, 0x37 };
            Assert.Equal(raw, frame.rawFrame);
            Assert.Equal(new byte[] { 0xC0 }.Concat(raw).Concat(new byte[] { 0xC0 }), frame.slipEncodedFrame);
        }

        [Fact]
        public void AnalyzedRawBytesKeepOrComputeTheCrc()
        {
            // With the second argument true, the last two bytes are kept as the CRC and the
            // payload is empty. With false, the CRC 29 F7 is computed, and the payload C0 DB is
            // escaped as DB DC DB DD.
            Assert.True(backend.AnalyzeByteStream(new byte[] { 0x01, 0x01, 0x16, 0x07 }, true, false));
            HciLRFrame withCrc = BackendRecorder.Next(rec.Analyzed);
            Assert.Empty(withCrc.Payload);
            Assert.Equal(new byte[] { 0x16, 0x07 }, withCrc.Crc);
            Assert.True(backend.AnalyzeByteStream(new byte[] { 0x01, 0x02, 0xC0, 0xDB }, false, false));
            HciLRFrame computed = BackendRecorder.Next(rec.Analyzed);
            Assert.Equal(new byte[] { 0xC0, 0xDB }, computed.Payload);
            Assert.Equal(new byte[] { 0xC0, 0x01, 0x02, 0xDB, 0xDC, 0xDB, 0xDD, 0x29, 0xF7, 0xC0 }, computed.slipEncodedFrame);
        }

        [Fact]
        public void AnalyzedSlipStreamGivesTheWakeUpRunAndEachFrame()
        {
            // The first three ENDs make one empty frame, which is formatted as the wake-up
            // sequence. The fourth END and the doubled END between frames add no frame. Escaping
            // 01 is refused, and the error text names that byte.
            byte[] stream = { 0xC0, 0xC0, 0xC0, 0xC0, 0x01, 0x01, 0x16, 0x07, 0xC0,
                              0xC0, 0x01, 0x02, 0xDB, 0xDC, 0xDB, 0xDD, 0x29, 0xF7, 0xC0 };
            Assert.True(backend.AnalyzeByteStream(stream, false, true));
            Assert.Equal("WakeUp-Sequence", HciLRFrameFormatter.GetInstance().FormatHciFrameForOutput(BackendRecorder.Next(rec.Analyzed)));
            Assert.Equal(new byte[] { 0x01, 0x01, 0x16, 0x07 }, BackendRecorder.Next(rec.Analyzed).rawFrame);
            Assert.Equal(new byte[] { 0xC0, 0xDB }, BackendRecorder.Next(rec.Analyzed).Payload);
            Assert.False(backend.AnalyzeByteStream(new byte[] { 0xC0, 0x01, 0x02, 0xDB, 0x01, 0xC0 }, true, true));
            Assert.Contains("0x01", backend.getLastError());
        }

        [Fact]
        public void SentByteStreamReachesTheTxCallbackParsed()
        {
            backend.SendByteStream(new byte[] { 0xC0, 0x01, 0x01, 0x16, 0x07, 0xC0 }, true, true);
            Assert.Equal(new byte[] { 0x01, 0x01, 0x16, 0x07 }, BackendRecorder.Next(rec.Tx).rawFrame);
        }

        [Fact]
        public void InputBytesReachTheRxCallbackOnceTheFrameIsComplete()
        {
            // The first chunk has no closing END, so no frame comes out until the second chunk
            // completes it.
            backend.test_inputdata(new byte[] { 0xC0, 0x01, 0x01 });
            backend.test_inputdata(new byte[] { 0x16, 0x07, 0xC0 });
            Assert.Equal(new byte[] { 0x01, 0x01, 0x16, 0x07 }, BackendRecorder.Next(rec.Rx).rawFrame);
        }
    }
}
