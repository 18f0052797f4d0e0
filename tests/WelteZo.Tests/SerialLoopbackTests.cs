/*
 * Sends a PING through a real serial port whose far end echoes every byte. It then checks the
 * wake-up run, the octets sent and received, and the decoded echo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace WelteZo.Tests
{
    /// <summary>
    /// Runs through the module stand-in of stubs/loopback.sh, which sets WELTEZO_PORT.
    /// </summary>
    public class SerialLoopbackTests
    {
        private readonly BackendRecorder rec = new BackendRecorder();

        [Fact]
        public void CommandSentToTheModuleComesBackAsReceivedFrame()
        {
            string port = Environment.GetEnvironmentVariable("WELTEZO_PORT");
            Assert.False(string.IsNullOrEmpty(port), "run the tests through stubs/loopback.sh");
            Backend backend = Backend.Instance;
            string errString;
            Assert.True(backend.OpenConnection(port, 115200, out errString), errString);
            try
            {
                backend.SetNbrWakeUpChars(5);
                Assert.Equal(5, backend.GetNbrWakeUpChars());
                backend.loadHciCmdBase(BackendRecorder.ExampleCatalogue);
                backend.PrepeareAndSendHciLRCmd(backend.findEnpointIdAndOpCodeByNames("SYSTEM", "PING"));
                HciLRFrame sent = BackendRecorder.Next(rec.Tx);
                // The wire carries the five wake-up ENDs before the slip frame, and they go out as
                // two octet callbacks: first the run, then the frame.
                List<byte> wire = Enumerable.Repeat((byte)0xC0, 5).Concat(sent.slipEncodedFrame).ToList();
                Assert.Equal(5, BackendRecorder.Next(rec.WakeUps));
                Assert.Equal(wire, BackendRecorder.Next(rec.TxOctets).Concat(BackendRecorder.Next(rec.TxOctets)));
                // The echoed run of five ENDs decodes as one empty frame, which arrives before the
                // echoed PING.
                Assert.True(BackendRecorder.Next(rec.Rx).EmtpyFrame);
                HciLRFrame received = BackendRecorder.Next(rec.Rx);
                Assert.Equal(new byte[] { 0x01, 0x01, 0x16, 0x07 }, received.rawFrame);
                Assert.True(HciUtility.GetInstance().IsCrcOK(received));
                List<byte> rxOctets = new List<byte>();
                // Received octets can arrive in any number of pieces, so they are gathered until
                // the whole wire length is in.
                while (rxOctets.Count < wire.Count)
                {
                    rxOctets.AddRange(BackendRecorder.Next(rec.RxOctets));
                }
                Assert.Equal(wire, rxOctets);
            }
            finally
            {
                // Runs even when an assertion fails: it puts the count back to 40 and closes the
                // port, because Backend is shared by every test.
                backend.SetNbrWakeUpChars(40);
                Assert.True(backend.CloseConnection());
            }
            Assert.False(backend.OpenConnection(port + ".missing", 115200, out errString));
            Assert.NotEmpty(errString);
        }
    }
}
