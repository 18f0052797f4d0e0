/*
 * The main window connects a command catalogue, the shared formatter and the backend singleton to
 * the controls. The constructor gives the formatter a catalogue and registers six display
 * callbacks on the backend before any button can be used. Choosing an endpoint refills the command
 * list, and choosing a command puts the backend's editable command object into the property grid,
 * which Send hands back. Hex text typed by the user passes through readByteStream before Analyze
 * or Send bytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace WelteZo
{
    /// <summary>
    /// Form1 is the main window: it loads the hci command base, sends commands and byte streams to the
    /// module and shows the frames and serial octets that the Backend reports.
    /// </summary>
    public partial class Form1 : Form
    {
        private Backend backend;

        private HciLRFrameFormatter formatter;

        public Form1()
        {
            InitializeComponent();
            // The formatter gets an empty HCI_CMDs here, so it has a catalogue even before any
            // file is loaded.
            formatter = HciLRFrameFormatter.GetInstance();
            formatter.SetHciCommandBase(new HCI_CMDs());
            backend = Backend.Instance;
            backend.showTxHciFrameCB = ShowTxHciFrame;
            backend.showRxHciFrameCB = ShowRxHciFrame;
            backend.showAnalyzedHciFrameCB = ShowAnalyzedHciFrame;
            backend.showTxWakeUpSeqCB = ShowTxWakeUpSeq;
            backend.showTxSerialOctetsCB = ShowTxSerialOctets;
            backend.showRxSerialOctetsCB = ShowRxSerialOctets;
            // The count must lie within the designer range of 0 to 1000, or this assignment
            // throws; if it differs from 0, ValueChanged fires and writes the same count back to
            // the backend.
            numericWakeUpChars.Value = backend.GetNbrWakeUpChars();
            openFileDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            if (!backend.loadHciCmdBase(openFileDialog.FileName))
            {
                MessageBox.Show("Could not load " + openFileDialog.FileName, Text);
                return;
            }
            // The formatter and lists change only after a successful load, so a failed load leaves
            // the old catalogue on screen.
            formatter.SetHciCommandBase(backend.hciCmdBase);
            listBoxCommands.Items.Clear();
            listBoxEndpoints.Items.Clear();
            propertyGridCmd.SelectedObject = null;
            // Endpoints are added in catalogue order, so a list index equals an index into
            // Endpoints.
            foreach (WmCommandEndpoint endpoint in backend.hciCmdBase.Endpoints)
            {
                listBoxEndpoints.Items.Add(endpoint.Name);
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog() == DialogResult.OK && !backend.saveHciCmdBase(saveFileDialog.FileName))
            {
                MessageBox.Show("Could not save " + saveFileDialog.FileName, Text);
            }
        }

        private void listBoxEndpoints_SelectedIndexChanged(object sender, EventArgs e)
        {
            listBoxCommands.Items.Clear();
            if (listBoxEndpoints.SelectedIndex >= 0)
            {
                // The endpoint is found by list index, which matches Endpoints because
                // buttonLoad_Click fills the list in order.
                foreach (WmCommand command in backend.hciCmdBase.Endpoints[listBoxEndpoints.SelectedIndex].WmCommands)
                {
                    listBoxCommands.Items.Add(command.Name);
                }
            }
        }

        private void listBoxCommands_SelectedIndexChanged(object sender, EventArgs e)
        {
            propertyGridCmd.SelectedObject = backend.findEnpointIdAndOpCodeByNames((string)listBoxEndpoints.SelectedItem,
                                                                                   (string)listBoxCommands.SelectedItem);
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            // With an empty grid, the as cast passes null; Refresh redraws the grid so it shows
            // the command's current values after sending.
            backend.PrepeareAndSendHciLRCmd(propertyGridCmd.SelectedObject as HciLRCommand);
            propertyGridCmd.Refresh();
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            String errString;
            if (!backend.OpenConnection(textBoxPort.Text, (int)numericBaudrate.Value, out errString))
            {
                MessageBox.Show("Could not open " + textBoxPort.Text + ": " + errString, Text);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            backend.CloseConnection();
        }

        private void numericWakeUpChars_ValueChanged(object sender, EventArgs e)
        {
            backend.SetNbrWakeUpChars((int)numericWakeUpChars.Value);
        }

        private void buttonAnalyze_Click(object sender, EventArgs e)
        {
            byte[] data = readByteStream();
            // Null means a message was already shown by readByteStream, so no second message
            // appears.
            if (data != null && !backend.AnalyzeByteStream(data, checkBoxCrcIncluded.Checked, checkBoxSlipEncoded.Checked))
            {
                MessageBox.Show("Nothing analysed. " + backend.getLastError(), Text);
            }
        }

        private void buttonSendBytes_Click(object sender, EventArgs e)
        {
            byte[] data = readByteStream();
            if (data != null)
            {
                backend.SendByteStream(data, checkBoxCrcIncluded.Checked, checkBoxSlipEncoded.Checked);
            }
        }

        /// <summary>
        /// Reads the byte stream box as hex bytes separated by white space.
        /// </summary>
        /// <returns>
        /// The bytes, or null after a message when the text holds anything else.
        /// </returns>
        private byte[] readByteStream()
        {
            List<byte> bytes = new List<byte>();
            // A null separator array splits on any white space, and empty entries from repeated
            // spaces are dropped, so "0a  FF 7" yields 0x0A, 0xFF, 0x07.
            foreach (String hex in textBoxBytes.Text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                byte b;
                // The length check rejects tokens like "000A" that TryParse would accept as 10; a
                // "0x" prefix is rejected too.
                if (hex.Length > 2 || !byte.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out b))
                {
                    MessageBox.Show("\"" + hex + "\" is not a hex byte, nothing is sent.", Text);
                    return null;
                }
                bytes.Add(b);
            }
            // Empty or blank text returns an empty array, not null, so the callers go on with zero
            // bytes.
            return bytes.ToArray();
        }
    }
}
