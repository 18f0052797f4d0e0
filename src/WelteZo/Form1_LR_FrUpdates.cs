using System.Windows.Forms;

namespace WelteZo
{
    public delegate void UiShowFrameHandler(HciLRFrame frame);
    public delegate void UiShowSerialOctetsHandler(byte [] serialData);
    public delegate void UiShowWakeUpSeqIndHandler(int nbr);

    /// <summary>
    /// The explicit numbers give each update kind a stable integer value.
    /// </summary>
    internal enum UpdateType
    {
        TX_HCI_FRAME = 0,
        RX_HCI_FRAME = 1,
        ANALYZED_DATA = 2,
        TX_SERIAL_OCTETS = 3,
        RX_SERIAL_OCTETS = 4,
        WAKE_UP_CHARS = 5
    };
}
