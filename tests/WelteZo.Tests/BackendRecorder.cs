using System;
using System.Collections.Concurrent;
using System.IO;
using Xunit;

// Backend is one instance with one set of callbacks, so the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelteZo.Tests
{
    /// <summary>
    /// Sets all six callbacks of Backend.Instance and keeps what they are called with. Made in a test class
    /// constructor, it creates the Backend outside the test method: xunit waits for the background workers
    /// that one starts.
    /// </summary>
    internal class BackendRecorder
    {
        public static readonly string ExampleCatalogue = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HciCmdBase.xml");

        public readonly BlockingCollection<HciLRFrame> Tx = new BlockingCollection<HciLRFrame>();
        public readonly BlockingCollection<HciLRFrame> Rx = new BlockingCollection<HciLRFrame>();
        public readonly BlockingCollection<HciLRFrame> Analyzed = new BlockingCollection<HciLRFrame>();
        public readonly BlockingCollection<int> WakeUps = new BlockingCollection<int>();
        public readonly BlockingCollection<byte[]> TxOctets = new BlockingCollection<byte[]>();
        public readonly BlockingCollection<byte[]> RxOctets = new BlockingCollection<byte[]>();

        public BackendRecorder()
        {
            Backend backend = Backend.Instance;
            backend.showTxHciFrameCB = Tx.Add;
            backend.showRxHciFrameCB = Rx.Add;
            backend.showAnalyzedHciFrameCB = Analyzed.Add;
            backend.showTxWakeUpSeqCB = WakeUps.Add;
            backend.showTxSerialOctetsCB = TxOctets.Add;
            backend.showRxSerialOctetsCB = RxOctets.Add;
        }

        public static T Next<T>(BlockingCollection<T> calls)
        {
            T item;
            Assert.True(calls.TryTake(out item, 5000), "the callback was not called");
            return item;
        }
    }
}
