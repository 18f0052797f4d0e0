using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.IO;
using System.IO.Ports;
using System.ComponentModel;
using System.Threading;

namespace WelteZo
{
    /// <summary>
    /// SlipFormatException extends common exception class and raise an exception during parsing wrong Slip formated data.
    /// </summary>
    public class SlipFormatException : Exception
    {
        public SlipFormatException() { }

        public SlipFormatException(String messasge)
            : base(messasge)
        {
        }

        public SlipFormatException(String message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Backend is the communication class between GUI and module and handling serial port devices.
    /// </summary>
    public class Backend
    {
        /// <summary>
        /// Getter and setter property for the current available hci command base.
        /// </summary>
        public HCI_CMDs hciCmdBase { get; set; }

        /// <summary>
        /// Handler for putting recently sent tx hci frame to gui display.
        /// </summary>
        public UiShowFrameHandler showTxHciFrameCB { get; set; }

        /// <summary>
        /// Handler for putting recently received hci frame to gui display.
        /// </summary>
        public UiShowFrameHandler showRxHciFrameCB { get; set; }

        /// <summary>
        /// Handler for putting analyzed byte stream data to gui display.
        /// </summary>
        public UiShowFrameHandler showAnalyzedHciFrameCB { get; set; }

        /// <summary>
        /// Handler for putting number of wakup chars to gui display.
        /// </summary>
        public UiShowWakeUpSeqIndHandler showTxWakeUpSeqCB { get; set; }

        /// <summary>
        /// Handler for putting tx serial octets to gui display.
        /// </summary>
        public UiShowSerialOctetsHandler showTxSerialOctetsCB { get; set; }

        /// <summary>
        /// Handler for putting rx serial octets to gui display.
        /// </summary>
        public UiShowSerialOctetsHandler showRxSerialOctetsCB { get; set; }

        /// <summary>
        /// Getter for backend instance according to singleton design pattern.
        /// </summary>
        public static Backend Instance
        {
            get
            {
                if (instance == null)
                    instance = new Backend();
                return instance;
            }
        }

        /// <summary>
        /// The serial port instance.
        /// </summary>
        private SerialPort sp;

        /// <summary>
        /// The buffer for receiving serial port bytes.
        /// </summary>
        private List<byte> rxBuffer;

        /// <summary>
        /// In case of sending a series of wakeup chars during the ASKING Modules wakeup state, this memory field saves the
        /// number of this previous sent wakeup octets. Wakeup octets are unequivocal identified by its byte 0xC0, so this 
        /// is just a counter for the sending template.
        /// </summary>
        private int NbrWakeUpChars = 40;

        /// <summary>
        /// The wake up char for asking the module to switch to active state.
        /// </summary>
        private byte WakeUpChar = Slip.END;

        /// <summary>
        /// This list implements a fifo for communicating infos to gui, after backend background worker task 
        /// won the race. All infos and data buffered in the fifo will be put to handled by the gui handlers.
        /// Because gui components updates and gui component properties accesses must be invoked and handled on the gui thread, 
        /// a fifo is used for this purpose. This gui update fifo list is processed within the uiUpdate_doWork background worker method.
        /// </summary>
        private List<GuiUpdateItem> guiUpdateList = new List<GuiUpdateItem>();

        /// <summary>
        /// A lock object is needed for the exclusive access by backend methods and background workers.
        /// </summary>
        private object mutex = new object();
        
        /// <summary>
        /// mutexLock object is used to synchronize between different threads
        /// </summary>
        private Object mutexLock;

        /// <summary>
        /// This string is an indicator for general things happen within the backend code. For example if some parsing or some functions do not succeed a reason for this event can
        /// be set with this member and read back by an other class instance ... UI for example.
        /// </summary>
        private String LastError;

        /// <summary>
        /// Backend instance variable
        /// </summary>
        private static Backend instance;

        /// <summary>
        /// Hiding default construtor for  the singleton design pattern 
        /// </summary>
        private Backend()
        {
            sp = new SerialPort();
            rxBuffer = new List<byte>();
            // mutexLock is shared with the SLIP decoder and the parser for buffer access. The
            // separate mutex object guards only the GUI queue.
            mutexLock = new Object();
            // The update worker runs for the whole lifetime of the instance. Callbacks can be
            // assigned later because producers check for null before queuing.
            startUiUpdateBackgroundWorker();
            LastError = "";
        }

        /// <summary>
        /// Cleaning up backgroundworker and serial port.
        /// </summary>
        ~Backend()
        {
            stopUiUpdateBackgroundWorker();
        }

        /// <summary>
        /// This function simply gives a String as a description for the last internal event happen within this backend.
        /// </summary>
        /// <returns>
        /// String, that tells something about the last internal event happen.
        /// </returns>
        public String getLastError()
        {
            return LastError;
        }
        /// <summary>
        /// This method clears the serial port receive buffer
        /// </summary>
        private void clearRxBuffer()
        {
            rxBuffer.Clear();
        }

        /// <summary>
        /// This method serialize the current hci command base data structure and saves it in xml style text file.
        /// </summary>
        /// <param name="file">
        /// The name and path of the new xml style hci command base file.
        /// </param>
        /// <returns>
        /// bool value that indicates if the function will succeed or not.
        /// </returns>
        public bool saveHciCmdBase(String file)
        {
            Boolean retVal = false;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(HCI_CMDs));
                // StreamWriter creates the file or overwrites an existing one.
                using (TextWriter SaveFileStream = new StreamWriter(file))
                {
                    serializer.Serialize(SaveFileStream, hciCmdBase);
                    SaveFileStream.Close();
                }
                retVal = true;
            }
            catch (Exception)
            {
                // Only a bool is returned. The exception text is not stored in LastError.
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// This method deserialize an existing xml style hci command base file from disk to the current hci command base
        /// data structure member.
        /// </summary>
        /// <param name="file">
        /// The name and the path of the hci command base file.
        /// </param>
        /// <returns>
        /// bool value that indicates if the function will succeed or not.
        /// </returns>
        public bool loadHciCmdBase(String file)
        {
            Boolean retVal = false;
            TextReader ReadFileStream = null;
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(HCI_CMDs));
                ReadFileStream = new StreamReader(file);
                // hciCmdBase is only replaced after a successful deserialize. On any failure the
                // previously loaded catalogue stays in use.
                hciCmdBase = (HCI_CMDs)deserializer.Deserialize(ReadFileStream);
                ReadFileStream.Close();
                retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
                try
                {
                    // On failure the reader is closed here, and any error from closing is
                    // swallowed so the method still returns false.
                    if (ReadFileStream != null)
                    {
                        ReadFileStream.Close();
                    }
                }
                catch (Exception) { }
            }
            return retVal;
        }

        /// <summary>
        /// This method searches for the command specifications set in the current hci command base database,
        /// uses this parameters to construct new instance of class HciLRCommand and returns this reference
        /// or null in case an exception was raised.
        /// It goes over all defined endpoints within the hci command base database, compares if the name parameter
        /// match. If this is true it goes over all command defined within this endpoint definition and compares if the name
        /// match. If this is true a new command specification instance is instantiate.
        /// Then for all defined payload lements of the command specification the corresponding payload instances are
        /// for this specification instantiated and the corresponding values are set. After processing all needed informations
        /// the reference of the new command is returned.
        /// </summary>
        /// <param name="cmdName">
        /// The name of the hci command
        /// </param>
        /// <param name="epName">
        /// The name of the hci endpoint
        /// </param>
        /// <returns>
        /// The reference to get a new instance of the corresponding command specification instance or null.
        /// </returns>
        public HciLRCommand findEnpointIdAndOpCodeByNames(String epName, String cmdName)
        {
            HciLRCommand hciCmd = null;
            // Missing names return null straight away, the same result as a failed lookup.
            if (epName == null || cmdName == null)
            {
                return hciCmd;
            }
            try
            {
                int payloadIdx;
                // If no catalogue has been loaded, hciCmdBase is null. The resulting exception is
                // caught below and null is returned.
                foreach (WmCommandEndpoint endpoint in hciCmdBase.Endpoints)
                {
                    payloadIdx = 0;
                    // Names are matched with case-sensitive Equals. The outer loop keeps running
                    // after a match, so when several endpoints share a name, the last one holding
                    // the command decides the result.
                    if (endpoint.Name.Equals(epName))
                    {
                        foreach (WmCommand command in endpoint.WmCommands)
                        {
                            if (command.Name.Equals(cmdName))
                            {
                                hciCmd = new HciLRCommand(command.Payload.Count);
                                // Convert.ToByte throws when the ID is outside 0..255 or not
                                // convertible. The catch then turns the whole lookup into null.
                                hciCmd.MsgID = Convert.ToByte(command.ID);
                                hciCmd.Name = command.Name;
                                hciCmd.DstID = Convert.ToByte(endpoint.ID);
                                foreach (WmPayload cmdPl in command.Payload)
                                {
                                    hciCmd.Payload[payloadIdx].Name = cmdPl.Name.Trim();
                                    hciCmd.Payload[payloadIdx].Length = cmdPl.Length;
                                    hciCmd.Payload[payloadIdx].ByteOrder = cmdPl.ByteOrder;
                                    hciCmd.Payload[payloadIdx].HideNumValue = cmdPl.HideNumValue;
                                    // Convert.ToUInt32 throws for defaults that are negative or
                                    // above uint.MaxValue. A null Name throws at Trim. Either case
                                    // returns null instead of a partly filled command.
                                    hciCmd.Payload[payloadIdx].Value = Convert.ToUInt32(cmdPl.DefaultValue);
                                    payloadIdx++;
                                }                                
                                // This break only leaves the command loop. Within one endpoint,
                                // the first command with a matching name wins.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                hciCmd = null;
            }
            return hciCmd;
        }

        /// <summary>
        /// Getter method for the actual number of wakeup chars, sent if the module should wakup from power down state to normal operating state.
        /// </summary>
        /// <returns>
        /// number of wakup characters
        /// </returns>
        public int GetNbrWakeUpChars()
        {
            return NbrWakeUpChars;
        }

        /// <summary>
        /// Setter method for the number of wakeup character that will be send, if asking the module to wakup from power down state to normal operating state.
        /// </summary>
        /// <param name="nbr">
        /// number of wakeup characters
        /// </param>
        public void SetNbrWakeUpChars(int nbr)
        {
            // No range check is done. Zero or negative values switch the wake-up run off when
            // sending.
            NbrWakeUpChars = nbr;
        }

        /// <summary>
        /// Private method to sending hci frames to module, when the serial port instance is already successfully opened.
        /// </summary>
        /// <param name="frame">
        /// Hci command frame.
        /// </param>
        private void sendHciFrameToModule(HciLRFrame frame)
        {
            // With a closed port or a null frame, nothing is written and no octets or wake-up
            // items are queued.
            if (sp.IsOpen && frame != null)
            {
                // Zero or a negative count skips the wake-up run entirely. SetNbrWakeUpChars does
                // no range check, so a negative value behaves like zero here.
                if (NbrWakeUpChars > 0 )
                {
                    // The wake-up run uses 0xC0, the same value as the SLIP END byte. A standard
                    // SLIP receiver reads repeated END bytes as delimiters with no frame content,
                    // so the run cannot be mistaken for frame data. It is written before the frame
                    // as a separate block of NbrWakeUpChars octets.
                    byte[] wuCharBuffer = Enumerable.Repeat(WakeUpChar, NbrWakeUpChars).ToArray();
                    sp.Write(wuCharBuffer, 0, NbrWakeUpChars);
                    if (showTxSerialOctetsCB != null)
                    {
                        // Items are queued in wire order: wake-up octets first, then the count,
                        // then the frame octets. The FIFO keeps that order on the display.
                        addUpdateItem(UpdateType.TX_SERIAL_OCTETS, wuCharBuffer);
                    }
                    if (showTxWakeUpSeqCB != null)
                    {
                        addUpdateItem(UpdateType.WAKE_UP_CHARS, NbrWakeUpChars);
                    }
                }
                sp.Write(frame.slipEncodedFrame.ToArray(), 0, frame.slipEncodedFrame.Count);
                if (showTxSerialOctetsCB != null)
                {
                    // ToArray hands the queue its own copy of the octets, so later changes to
                    // slipEncodedFrame do not alter what the display shows.
                    addUpdateItem(UpdateType.TX_SERIAL_OCTETS, frame.slipEncodedFrame.ToArray());
                }
            }
        }

        /// <summary>
        /// This is a wrapper method to parse a byte array containing hci frame.
        /// It first parses and examines the content and by calling corresponding handlers tells gui,
        /// that analyzed data is available for visualization.
        /// </summary>
        /// <param name="data">
        /// An array of byte as input for the parser
        /// </param>
        /// <param name="crcIncluded">
        /// A bool value ... if set to true, it tells that the byte array contains a two byte crc after the slip end byte.
        /// </param>
        /// <param name="slipEncoded">
        /// A bool value ... if set to true it tells, that the byte array contains a stream of one or more slip encoded data frames.
        /// A slip frames are separated by the slip end byte( 0xC0 ).
        /// </param>
        /// <returns>
        /// A bool value that indicates if the function succeeds or not.
        /// </returns>
        public bool AnalyzeByteStream(byte[] data, bool crcIncluded, bool slipEncoded)
        {
            Boolean retVal = false;
            // if byte bufer has hci frames with appended crc and address byte
            if (slipEncoded == false)
            {
                HciLRParser hciParser = HciLRParser.GetInstance();
                HciLRFrame parserOutFrame = hciParser.parse(data, crcIncluded, slipEncoded, mutexLock);
                // retVal only becomes true when an analysed callback is registered and at least
                // one frame was parsed. False therefore also means nothing was queued, for example
                // with no callback or an empty SLIP stream.
                if (showAnalyzedHciFrameCB != null)
                {
                    addUpdateItem(UpdateType.ANALYZED_DATA, parserOutFrame);
                    retVal = true;
                }                
            }
            // else if input byte buffer is slip encoded
            else
            {
                Slip slip = new Slip();
                // A fresh list copies the input, so analysing a stream never touches rxBuffer or
                // the receive path.
                List<byte> slipBuffer = new List<byte>();
                slipBuffer.AddRange(data);
                List<SlipFrame> slipDecFrameList = slip.DecodeSlipFrame(slipBuffer, mutexLock);
                // LastError is only updated on the SLIP path and is overwritten on every call.
                LastError = slip.GetLastError();
                HciLRFrame parserOutFrame;
                HciLRParser hciParser = HciLRParser.GetInstance();
                foreach (SlipFrame slipFrame in slipDecFrameList)
                {
                    // Decoded SLIP content is always parsed as plain bytes carrying a CRC,
                    // whatever crcIncluded was passed in.
                    parserOutFrame = hciParser.parse(slipFrame.slipFrameData, true, false, mutexLock);
                    if (showAnalyzedHciFrameCB != null)
                    {
                        addUpdateItem(UpdateType.ANALYZED_DATA, parserOutFrame);
                        retVal = true;
                    }                    
                }
            }
            return retVal;
        }

        /// <summary>
        /// This is a wrapper method to parse a byte array containing hci frame and send this hci frame to module.
        /// </summary>
        /// <param name="data">
        /// An array of byte as actual input for the parser
        /// </param>
        /// <param name="crcIncluded">
        /// A bool value ... if set to true, it tells that the byte array contains a two byte crc after the slip end byte.
        /// </param>
        /// <param name="slipEncoded">
        /// A bool value ... if set to true it tells, that the byte array contains a stream of one or more slip encoded data frames.
        /// A slip frames are separated by the slip end byte( 0xC0 ).
        /// </param>
        public void SendByteStream(byte[] data, bool crcIncluded, bool slipEncoded)
        {
            // if byte bufer has hci frames with appended crc and address byte
            if (slipEncoded == false)
            {
                HciLRParser hciParser = HciLRParser.GetInstance();
                HciLRFrame parserOutFrame = hciParser.parse(data, crcIncluded, slipEncoded, mutexLock);
                sendHciFrameToModule(parserOutFrame);
                // The TX frame is queued for display even when sendHciFrameToModule wrote nothing
                // because the port was closed or the frame was null.
                if (showTxHciFrameCB != null)
                {
                    addUpdateItem(UpdateType.TX_HCI_FRAME, parserOutFrame);
                }
            }
            // else if input byte buffer is slip encoded
            else
            {
                Slip slip = new Slip();
                List<byte> slipBuffer = new List<byte>();
                slipBuffer.AddRange(data);
                List<SlipFrame> slipDecFrameList = slip.DecodeSlipFrame(slipBuffer, mutexLock);
                HciLRFrame parserOutFrame;
                HciLRParser hciParser = HciLRParser.GetInstance();
                foreach (SlipFrame slipFrame in slipDecFrameList)
                {
                    hciParser.parse(slipFrame.slipFrameData, crcIncluded, false, mutexLock);
                    parserOutFrame = hciParser.parse(slipFrame.slipFrameData, crcIncluded, false, mutexLock);
                    sendHciFrameToModule(parserOutFrame);
                    if (showTxHciFrameCB != null)
                    {
                        addUpdateItem(UpdateType.TX_HCI_FRAME, parserOutFrame);
                    }
                }
            }
        }

        /// <summary>
        /// This method is for convinience, it prepeares the command instance to be ready for translating it into a byte stream
        /// and sends the corresponding hci frame to the module.
        /// </summary>
        /// <param name="cmd">
        /// The reference of an already instantiated hci command.
        /// </param>
        public void PrepeareAndSendHciLRCmd( HciLRCommand cmd )
        {
            HciUtility hciUtility = HciUtility.GetInstance();
            // A null command is ignored: nothing is built, sent or queued.
            if (cmd != null)
            {
                // Every payload element goes through AdjustPayloadValue before the frame is built,
                // so buildHciLRFrame only sees adjusted values.
                for (int n = 0; n < cmd.Payload.Length; n++)
                {
                    hciUtility.AdjustPayloadValue(cmd.Payload[n]);                
                }
                HciLRParser hciParser = HciLRParser.GetInstance();
                HciLRFrame tmpHciFrame = hciParser.buildHciLRFrame(cmd);
                sendHciFrameToModule(tmpHciFrame);
                if (showTxHciFrameCB != null)
                {
                    addUpdateItem(UpdateType.TX_HCI_FRAME, tmpHciFrame);
                }
            }
        }

        /// <summary>
        /// This method initializes the unix serial port reader platform, because the serial port does not support
        /// datareceived event handling in a native way.
        /// </summary>
        protected void startSerialPortReaderForUnixSystems()
        {
            unixSerialPortBW = new BackgroundWorker();
            unixSerialPortBW.WorkerSupportsCancellation = true;
            unixSerialPortBW.DoWork += new DoWorkEventHandler(unixSerialPortBW_DoWork);
            unixSerialPortBW.RunWorkerAsync();
        }

        /// <summary>
        /// This method cancels the unix serial port reader background method.
        /// </summary>
        protected void stopSerialPortReaderForUnixSystems()
        {
            if (unixSerialPortBW != null && unixSerialPortBW.WorkerSupportsCancellation)
            {
                unixSerialPortBW.CancelAsync();
            }
        }

        /// <summary>
        /// BackgroundWorker instance for unix serial port reader.
        /// </summary>
        protected BackgroundWorker unixSerialPortBW = null;

        /// <summary>
        /// BackgroundWorker instance for putting gui update infos to gui anlyzer elements.
        /// </summary>
        protected BackgroundWorker uiUpdateBW = null;

        /// <summary>
        /// The background worker method for reading out serial port for unix system, that does not support datareceived event handling
        /// in a native mode.
        /// </summary>
        /// <param name="sender">
        /// The reference of the backgrond worker instance invoking this method.
        /// </param>
        /// <param name="e">
        /// A DoWorkEventArgs arguments reference used for handling abort situations.
        /// </param>
        protected void unixSerialPortBW_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // With the 100 ms sleep below, received data is collected about ten times a second.
            // comPort_DataReceived gets null event args, which it does not use.
            sp.ReadTimeout = 100;
            while (!worker.CancellationPending)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                Thread.Sleep(100);
                comPort_DataReceived(this, null);
            }
        }

        /// <summary>
        /// This method opens the serial port to be ready for communicating with the DalriNia LoRaWan Module.
        /// A serial feature interprocess communication event handler is installed for this blocking mode serial port functionality.
        /// </summary>
        /// <param name="portName">
        /// portName string contains the name of the port the operating system has named it ... for example COM1 or ttyS0
        /// </param>
        /// <param name="baudrate">
        /// The baudrate for the serial port communication ... default value for the DalriNia LoRaWan Module is 115200 Baud.
        /// </param>
        /// <param name="errString">
        /// errString contains an optional error string if this function didn't succeed (the return value is false).
        /// </param>
        /// <returns>
        /// A boolean value ... if true, the serial port is enabled and ready to send and receive data.
        /// If false the serial port could not be enabled and can only receive data.
        /// </returns>
        public bool OpenConnection(String portName, int baudrate, out String errString)
        {
            bool isOpen = false;
            errString = "";
            // An already open port is left untouched. The call then returns false with an empty
            // errString.
            if (sp.IsOpen == false)
            {
                try
                {
                    // Each open builds a new SerialPort with 8 data bits, no parity and one stop
                    // bit. The receive handler is attached to this new instance.
                    sp = new SerialPort(portName, baudrate, Parity.None, 8, StopBits.One);
                    sp.Open();
                // different serial port communication between dos/windows and linux can be handled (blocking mode)
                    if ( Environment.OSVersion.Platform == PlatformID.Unix )
                    {
                        startSerialPortReaderForUnixSystems();
                    }
                    else
                    {
                        sp.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
                    }
                    // Bytes left from an earlier session are dropped so they cannot be joined to
                    // the first frame of the new one.
                    clearRxBuffer();
                }
                catch (Exception e)
                {
                    errString = e.Message;
                }
                // The state is read after the catch, so the result reflects whether the port
                // really opened. errString is only filled when an exception was thrown.
                isOpen = sp.IsOpen;
            }
            return isOpen;
        }

        /// <summary>
        /// This is the serial port event callback function reading out the serial port byte buffer when the features
        /// interprocess communication is higher.
        /// The function will read all the available characters from the native serial port hardware buffer and appends them to the local buffer.
        /// Then it tries to decode the local buffer as a byte stream of Slip frames. If there are complete slip frame complete slips are removed from the local buffer.
        /// Every decoded frame is parsed or analyzed with the HCI command specification. The results are output in the RxHciFrame handler for the gui output.
        /// </summary>
        /// <param name="sender">
        /// Standard parameter of an event, that points to the serial port instance.
        /// </param>
        /// <param name="e">
        /// Standard parameter for this event and not needed for this callback.
        /// </param>
        private void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // This is only a snapshot of BytesToRead. Bytes that arrive during processing are
            // picked up on the next event or poll.
            int toRead = sp.BytesToRead;
            if (toRead > 0)
            {
                byte[] data = new byte[toRead];
                sp.Read(data, 0, toRead);
                if (showRxSerialOctetsCB != null)
                {
                    // Raw octets are queued before any decoding, so the sniffer view shows them
                    // even when they do not yet form a complete frame.
                    addUpdateItem(UpdateType.RX_SERIAL_OCTETS, data);
                }
                // take input data ( byte array ) and append to rx serial port buffer
                lock (mutexLock)
                {
                    rxBuffer.AddRange(data);
                }
                Slip slip = new Slip();
                // The live rxBuffer is passed, not a copy. Whatever the decoder leaves in it
                // carries over to the next read, and the same mutexLock that guards the append
                // above is handed to the decoder.
                List<SlipFrame> slipDecFrameList = slip.DecodeSlipFrame(rxBuffer, mutexLock);
                HciLRFrame parserOutFrame;
                HciLRParser hciParser = HciLRParser.GetInstance();
                foreach (SlipFrame slipFrame in slipDecFrameList)
                {
                    hciParser.parse(slipFrame.slipFrameData, true, false, mutexLock);
                    parserOutFrame = hciParser.parse(slipFrame.slipFrameData, true, false, mutexLock);
                    if (showRxHciFrameCB != null)
                    {
                        addUpdateItem(UpdateType.RX_HCI_FRAME, parserOutFrame);
                    }
                }
            }
        }

        /// <summary>
        /// The test_inputdata method is dedicated for test purpose only! This method takes a byte stream as an input,
        /// slip decodes it ... analyzes it and in the last step outputs the result by a corresponding gui update item.
        /// The gui update item is put to the fifo and processed by the gui update background worker.
        /// </summary>
        /// <param name="inputBytes">
        /// A byte array that may contains one or more hci slip encoded frames.
        /// </param>
        public void test_inputdata(byte[] inputBytes)
        {
            // Test input is appended to the same buffer the serial receiver uses, so it is decoded
            // together with any partial frame already held there.
            lock (mutexLock)
            {
                rxBuffer.AddRange(inputBytes);
            }
            Slip slip = new Slip();
            List<SlipFrame> slipDecFrameList = slip.DecodeSlipFrame(rxBuffer, mutexLock);
            HciLRFrame parserOutFrame;
            HciLRParser hciParser = HciLRParser.GetInstance();
            foreach (SlipFrame slipFrame in slipDecFrameList)
            {
                hciParser.parse(slipFrame.slipFrameData, true, false, mutexLock);
                parserOutFrame = hciParser.parse(slipFrame.slipFrameData, true, false, mutexLock);
                if (showRxHciFrameCB != null)
                {
                    addUpdateItem(UpdateType.RX_HCI_FRAME, parserOutFrame);
                }
            }
        }

        /// <summary>
        /// This function close the serial port, if the was open.
        /// In case of serial port operating system drivers neeeding endless loop reading behaviour for received data,
        /// this function cancels the serial port handler polling background task.
        /// </summary>
        /// <returns>
        /// A bool value que to tell success of this function
        /// </returns>
        public bool CloseConnection()
        {
            if (sp.IsOpen)
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // CancelAsync only requests a stop. The worker notices it at its next loop
                    // check.
                    stopSerialPortReaderForUnixSystems();
                }
                sp.Close();
            }
            // This also returns true when the port was never open.
            return sp.IsOpen == false;
        }

        /// <summary>
        /// This method starts the gui update worker to enable serial port data buffers, gui events and command specification 
        /// infos output for user visualization.
        /// </summary>
        private void startUiUpdateBackgroundWorker()
        {
            uiUpdateBW = new BackgroundWorker();
            uiUpdateBW.WorkerReportsProgress = false;
            uiUpdateBW.WorkerSupportsCancellation = true;
            uiUpdateBW.DoWork += new DoWorkEventHandler(uiUpdate_doWork);
            uiUpdateBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(uiUpdate_RunWorkerCompleted);
            uiUpdateBW.RunWorkerAsync();
        }

        /// <summary>
        /// This method stops the backgroup worker thread for gui updates.
        /// </summary>
        private void stopUiUpdateBackgroundWorker()
        {
            uiUpdateBW.CancelAsync();
        }

        /// <summary>
        /// This method adds an update notice with detailed command specification parameter for the gui handling backgroud worker
        /// that handles the input and output by gui to the user.
        /// </summary>
        /// <param name="type">
        /// Update command type with available values declared in the :enum: UpdateType.
        /// </param>
        /// <param name="payload">
        /// The actual payload ... it could be a reference to an hci command instance or a snippet of a data buffer.
        /// The correct type of the payload parameter will be casted by the corresponding update handler within the gui update handling backgroud worker.
        /// </param>
        private void addUpdateItem(UpdateType type, object payload)
        {
            GuiUpdateItem newItem = new GuiUpdateItem();
            newItem.Cmd = type;
            newItem.Payload = payload;
            // mutex guards only guiUpdateList. rxBuffer and the decoder and parser use mutexLock,
            // and the two locks are never held together here.
            lock (mutex)
            {
                guiUpdateList.Add(newItem);
            }
        }

        /// <summary>
        /// This is the backgroud gui update handling method, that is trigger in special situations like putting tx/rx hci frames, analyzed data and 
        /// wakup sequences to gui.
        /// All communication and data storage between the module communication handler and gui is based on the fifo guiUpdateList.
        /// the commands UpdateType.TX_HCI_FRAME, UpdateType.RX_HCI_FRAME and UpdateType.ANALYZED_DATA will be updated to 
        /// gui by calling their corresponding handlers which are callbacks to gui elements. 
        /// The other commands UpdateType.WAKE_UP_CHARS, UpdateType.TX_SERIAL_OCTETS and UpdateType.RX_SERIAL_OCTETS handles sniffer feature of this module handling tool.
        /// Sniffer feature shows sent and received serial bytes ( in binary and hexadecimal view ) on gui.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uiUpdate_doWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            while (!worker.CancellationPending)
            {
                // cancellation by main thread
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                GuiUpdateItem tmpItem;
                lock (mutex)
                {
                    if (guiUpdateList.Count > 0)
                    {
                        // Taking index 0 makes the list a FIFO, so items reach the display in the
                        // order they were produced.
                        tmpItem = guiUpdateList[0];
                        guiUpdateList.RemoveAt(0);
                    }
                    else
                    {
                        tmpItem = null;
                    }
                }
                // 'continue' skips the Sleep below, so queued items are drained back to back and
                // the 100 ms pause only happens once the queue is empty. Adding code after the
                // switch would make it run only for the empty-queue case.
                if (tmpItem != null)
                {
                    switch (tmpItem.Cmd)
                    {
                        case UpdateType.TX_HCI_FRAME:
                            HciLRFrame tmpHciFrame = (HciLRFrame)tmpItem.Payload;
                            // The callbacks run on the background worker's pool thread, not the UI
                            // thread. Handlers that touch controls must marshal to the UI thread
                            // themselves.
                            showTxHciFrameCB(tmpHciFrame);
                            continue;
                        case UpdateType.RX_HCI_FRAME:
                            tmpHciFrame = (HciLRFrame)tmpItem.Payload;
                            showRxHciFrameCB(tmpHciFrame);
                            continue;
                        case UpdateType.ANALYZED_DATA:
                            tmpHciFrame = (HciLRFrame)tmpItem.Payload;
                            showAnalyzedHciFrameCB(tmpHciFrame);
                            continue;
                        case UpdateType.WAKE_UP_CHARS:
                            int tmpNbrWakeUpChars = (int)tmpItem.Payload;
                            showTxWakeUpSeqCB(tmpNbrWakeUpChars);
                            continue;
                        case UpdateType.TX_SERIAL_OCTETS:
                            byte[] tmpTxChars = (byte[])tmpItem.Payload;
                            showTxSerialOctetsCB(tmpTxChars);
                            continue;
                        case UpdateType.RX_SERIAL_OCTETS:
                            byte[] tmpRxChars = (byte[])tmpItem.Payload;
                            showRxSerialOctetsCB(tmpRxChars);
                            continue;
                        default:
                           continue;
                    }
                }
                Thread.Sleep(100);
            }
            e.Cancel = true;
        }

        /// <summary>
        /// uiUpdate_RunWorkerCompleted is a callback of the termination of gui update background worker thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uiUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
    }
}
