/*
 * Declares the callback shapes and update kinds the Backend uses to report frames and serial
 * octets, and the Form1 handlers that turn each report into a text line. Frame handlers format
 * through the form's formatter into the output box, while octet and wake-up handlers write to the
 * sniffer box. Each line is posted with BeginInvoke, so the caller returns without waiting for the
 * window to draw it.
 */
using System;
using System.Windows.Forms;

namespace WelteZo
{
    public delegate void UiShowFrameHandler(HciLRFrame frame);
    public delegate void UiShowSerialOctetsHandler(byte [] serialData);
    public delegate void UiShowWakeUpSeqIndHandler(int nbr);

    internal enum UpdateType
    {
        TX_HCI_FRAME = 0,
        RX_HCI_FRAME = 1,
        ANALYZED_DATA = 2,
        TX_SERIAL_OCTETS = 3,
        RX_SERIAL_OCTETS = 4,
        WAKE_UP_CHARS = 5
    };

    /// <summary>
    /// GuiUpdateItem is one entry of the Backend's gui update fifo.
    /// </summary>
    internal class GuiUpdateItem
    {
        public UpdateType Cmd { get; set; }

        public object Payload { get; set; }
    }

    /// <summary>
    /// The handlers of the Backend's frame and octet updates. The Backend calls them on its worker
    /// thread, so each hands its work to the window's thread.
    /// </summary>
    public partial class Form1
    {
        private void ShowTxHciFrame(HciLRFrame frame)
        {
            appendFrame("Tx", frame);
        }

        private void ShowRxHciFrame(HciLRFrame frame)
        {
            appendFrame("Rx", frame);
        }

        private void ShowAnalyzedHciFrame(HciLRFrame frame)
        {
            appendFrame("Analyzed", frame);
        }

        private void ShowTxWakeUpSeq(int nbr)
        {
            appendSniffer("Tx: " + nbr + " wake-up chars");
        }

        private void ShowTxSerialOctets(byte[] serialData)
        {
            // BitConverter writes two bytes as 0A-1B, and replacing the dashes yields 0A 1B.
            appendSniffer("Tx: " + BitConverter.ToString(serialData).Replace('-', ' '));
        }

        private void ShowRxSerialOctets(byte[] serialData)
        {
            appendSniffer("Rx: " + BitConverter.ToString(serialData).Replace('-', ' '));
        }

        private void appendFrame(string kind, HciLRFrame frame)
        {
            // BeginInvoke throws InvalidOperationException if the window handle does not exist
            // yet; posted lines run on the window's thread in the order they were posted.
            BeginInvoke((MethodInvoker)delegate
            {
                textBoxOutput.AppendText(kind + ": " + formatter.FormatHciFrameForOutput(frame) + Environment.NewLine);
            });
        }

        private void appendSniffer(string line)
        {
            BeginInvoke((MethodInvoker)delegate
            {
                textBoxSniffer.AppendText(line + Environment.NewLine);
            });
        }
    }
}
