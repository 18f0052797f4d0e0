/*
 * Builds a multi-line text report for one decoded HCI frame. The report shows the destination and
 * message IDs with names looked up in an injected command definition, the raw payload, a
 * field-by-field payload breakdown, the CRC check result, the raw and slip-encoded bytes, and any
 * recorded frame errors. One shared instance comes from GetInstance. SetHciCommandBase must be
 * called before FormatHciFrameForOutput, because that method reads cmdBase.TypeName for every
 * frame, including a null one. The name lookups fall back to "[UNKNOWN]" when no definition or
 * matching entry exists. CRC checks and multi-byte number decoding go to the HciUtility singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WelteZo
{   
    //Formats HCI frames that shall be output to string
    public class HciLRFrameFormatter
    {
        /// <summary>
        /// Created on the first GetInstance call and returned on every later call.
        /// </summary>
        private static HciLRFrameFormatter instance = null;
        /// <summary>
        /// Reassigned from HciUtility.GetInstance() at the start of CheckCrcSum and
        /// FormatPayloadFields, so it is always set before those methods use it.
        /// </summary>
        private HciUtility utility = null;
        private static string UnkownStr = "[UNKNOWN]";
        private static string OkStr = "[OK]";
        /// <summary>
        /// Set only through SetHciCommandBase. The lookup helpers treat null as "no definition",
        /// but FormatHciFrameForOutput dereferences it directly.
        /// </summary>
        private HCI_CMDs cmdBase;

        //singleton implementation
        private HciLRFrameFormatter() { }
        public static HciLRFrameFormatter GetInstance()
        {
            if (instance == null)
            {
                instance = new HciLRFrameFormatter();  
            }
            return instance;
        }

        //shall be called to inject the hci command information 
        public void SetHciCommandBase(HCI_CMDs cmds)
        {
            this.cmdBase = cmds;
            // Reading TypeName means a null cmds throws here. A null TypeName is replaced with an
            // empty string, so headers then read just "-HCI-Frame".
            if (this.cmdBase.TypeName == null)
            {
                this.cmdBase.TypeName = "";
            }
        }

        //return the description to a given endpoint id
        private string GetEndpointDescription(int endpiontId)
        {
            // Returned when no definition is set or no endpoint has this ID. Otherwise the first
            // endpoint with a matching ID supplies the name.
            string s = UnkownStr + Environment.NewLine;
                
            if (this.cmdBase != null)
            {                
                foreach (WmCommandEndpoint ep in this.cmdBase.Endpoints)
                {
                    if (ep.ID == endpiontId)
                    {
                        s = "[" + ep.Name + "]" + Environment.NewLine;
                        break;
                    }
                }
            }
            return s;
        }

        //returns the description to a given op code id
        private string GetOpCodeDescription(HciLRFrame frame)
        {
            // The command is searched only inside the first endpoint whose ID equals DstID. The
            // outer break stops even when that endpoint has no command with MsgID, leaving
            // "[UNKNOWN]".
            string s = UnkownStr + Environment.NewLine;

            if (this.cmdBase != null)
            {
                foreach (WmCommandEndpoint ep in this.cmdBase.Endpoints)
                {
                    if (ep.ID == frame.DstID)
                    {
                        foreach (WmCommand cmd in ep.WmCommands)
                        {
                            if (cmd.ID == frame.MsgID)
                            {
                                s = "[" + cmd.Name + "]" + Environment.NewLine;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return s;
        }

        //returns for a given hci frame the description to its destination endpoint id
        private string GetDestionationEndpointDescription(HciLRFrame frame)
        {
            return GetEndpointDescription(frame.DstID);
        }

        //checks if frame has a valid crc sum
        private string CheckCrcSum(HciLRFrame frame)
        {
            string s = UnkownStr + Environment.NewLine;

            this.utility = HciUtility.GetInstance();

            if(this.utility.IsCrcOK(frame))
            {
                s = OkStr + Environment.NewLine;
            }
            else
            {
                // On a mismatch the expected CRC is listed byte by byte. For example, expected
                // bytes 0x12 and 0x34 give "[Error] (Correct CRC = 12 34 )".
                s = "[Error] (Correct CRC = ";
                List<Byte> correctCrcList = utility.calcFrameCrcByteList(frame);
                foreach(byte b in correctCrcList)
                {
                    s += b.ToString("X2") + " ";
                }
                s += ")" + Environment.NewLine;
            }

            return s;
        }

        //formats the each field in the payload, if payload config xml data is available
        private string FormatPayloadFields(HciLRFrame frame)
        {
            string s = "";            
            String tab = "\t\t";            
            List<byte> currentBytes = new List<byte>();
            bool foundEndpoint = false;
            this.utility = HciUtility.GetInstance();


            //check if there is a payload
            if (frame.Payload.Count == 0 || this.cmdBase == null)
            {
                return s;
            }

            WmCommand myCmd = null;

            //search for the right endpoint
            foreach (WmCommandEndpoint ep in this.cmdBase.Endpoints)
            {
                if (ep.ID == frame.DstID)
                {
                    //search for the right command
                    foreach (WmCommand cmd in ep.WmCommands)
                    {
                        if (cmd.ID == frame.MsgID)
                        {
                            myCmd = cmd;
                            foundEndpoint = true;
                            break;
                        }
                    }                    
                }
                //leave loop if you found it
                if (foundEndpoint)
                    break;              
            }
            // Cursor into frame.Payload shared by all field definitions. Each field consumes its
            // length from here, in definition order.
            int actualPayloadByteIndex = 0;
            if (myCmd != null)
            {
                try
                {
                    //loop over all payload items of a command according its definiton
                    foreach (WmPayload p in myCmd.Payload)
                    {
                        // An optional field is skipped only when the cursor is already past the
                        // last payload byte. Once skipped, every later field is still processed at
                        // the same cursor.
                        if (p.Optional)
                        {
                            if(frame.Payload.Count - 1 < actualPayloadByteIndex)
                            {
                               //optional payload is missing!
                                continue;
                            }
                        }
                        currentBytes.Clear();
                        int length = p.Length;
                        // A length of -1 takes all remaining bytes. For example, a 10-byte payload
                        // with the cursor at 4 gives a length of 6, shown with "[?]" instead of a
                        // count.
                        if (length == -1)
                        {
                            //take rest of available payload data
                            length = frame.Payload.Count - actualPayloadByteIndex;
                            s += tab + p.Name + ": [?] ";
                        }
                        else
                        {
                            s += tab + p.Name + ": [" + length + "] ";
                        }
                        //loop over the range of the frame and read the necessary bytes
                        for (int j = 0; j < length; ++j)
                        {
                            // If a field reaches past the payload end, the index throws. The catch
                            // below then appends "Payload Error!" after the text built so far.
                            currentBytes.Add(frame.Payload[actualPayloadByteIndex]);
                            s += frame.Payload[actualPayloadByteIndex++].ToString("X2") + " ";
                        }

                        //process bytes according to type
                        if (!p.HideNumValue)
                        {
                            // Widths 1 to 4 are shown as hex numbers. A ByteOrder of "LSB first",
                            // compared case-insensitively, selects the Reverse getters. Any other
                            // width, including 0, goes to the ASCII form.
                            switch (length)
                            {
                                case 1:
                                    s += "(0x" + utility.getUInt8(currentBytes).ToString("X2") + ")";
                                    break;
                                case 2:
                                    if (p.ByteOrder.Equals("LSB first", StringComparison.OrdinalIgnoreCase ))
                                        s += "(0x" + utility.getUInt16Reverse(currentBytes).ToString("X4") + ")";
                                    else
                                        s += "(0x" + utility.getUInt16(currentBytes).ToString("X4") + ")";
                                    break;
                                case 3:
                                    if (p.ByteOrder.Equals("LSB first", StringComparison.OrdinalIgnoreCase))
                                        s += "(0x" + utility.getUInt24Reverse(currentBytes).ToString("X6") + ")";
                                    else
                                        s += "(0x" + utility.getUInt24(currentBytes).ToString("X6") + ")";
                                    break;
                                case 4:
                                    if (p.ByteOrder.Equals("LSB first", StringComparison.OrdinalIgnoreCase))
                                        s += "(0x" + utility.getUInt32Reverse(currentBytes).ToString("X8") + ")";
                                    else
                                        s += "(0x" + utility.getUInt32(currentBytes).ToString("X8") + ")";
                                    break;
                                default:
                                    //for all other byte sizes add a printable ascii string
                                    if (currentBytes != null)
                                    {
                                        string str = convertHexDataToPrintablestring(currentBytes);
                                        // A field with no printable bytes becomes all spaces,
                                        // which still passes this check. Only a zero-length field
                                        // adds nothing.
                                        if (str != null && str.Length > 0)
                                        {
                                            s += "(" + str + ")";
                                        }
                                    }
                                    break;
                            }
                        } 
                        s += Environment.NewLine;
                    }

                    //additional data, is so the payload definition data is less than the actual payload size
                    if (actualPayloadByteIndex < frame.Payload.Count)
                    {
                        int addDataLength = frame.Payload.Count - actualPayloadByteIndex;

                        s += tab + "ADDITIONAL DATA   : [" + addDataLength + "] ";

                        while (addDataLength > 0)
                        {
                            s += frame.Payload[actualPayloadByteIndex++].ToString("X2") + " ";
                            --addDataLength;
                        }
                        s += Environment.NewLine;
                    }

                }
                catch(Exception)
                {
                    s += "Payload Error!" + Environment.NewLine;
                }
            }
            return s;            
        }

        //Helper function to convert all possible chars to printable figures
        private string convertHexDataToPrintablestring(List<byte> input)
        {
            ASCIIEncoding ascii = new ASCIIEncoding();

            List<byte> convertedList = new List<byte>();

            foreach(byte b in input)
            {
                if (IsPrintableCharacter(b))
                {
                    convertedList.Add(b);
                }
                else
                {
                    // Each non-printable byte becomes a space, so the text keeps one character per
                    // input byte.
                    convertedList.Add(0x20);
                }
            }

            // All bytes here are 0x20 to 0x7E, so the ASCII decoding maps each one to exactly one
            // character.
            return ascii.GetString(convertedList.ToArray());
        }

        //Helper function to check if the ascii char is printable
        private bool IsPrintableCharacter(byte candidate)
        {
            // Only bytes 0x21 to 0x7E count as printable. Everything else, including 0x20 itself
            // and the delete character 0x7F, becomes a space in the converted text.
            if (candidate > 0x20 && candidate < 0x7F)
                return true;
            else
                return false;
        }

        //format the complete frame along with its payload
        public string FormatHciFrameForOutput(HciLRFrame frame)
        {            
            if(frame == null)
            {
                // A null frame still reads cmdBase.TypeName, so the command base must already be
                // set.
                return "No valid " + this.cmdBase.TypeName + "-HCI-Frame";
            }
            
            if( frame.EmtpyFrame == true)
            {
                // An empty frame is reported with this single label and no other fields.
                return "WakeUp-Sequence";
            }

            string s = this.cmdBase.TypeName  + "-HCI-Frame" + Environment.NewLine;

            //add destination
            s += "\tDst:\t\t " + frame.DstID.ToString("X2");
            // The description helpers end their strings with a newline, which terminates this line
            // and the MsgID line.
            s += "\t " + GetDestionationEndpointDescription(frame);

            //add op code info
            s += "\tMsgID:\t\t " + frame.MsgID.ToString("X2");
            s += "\t " + GetOpCodeDescription(frame);

            //add raw payload data
            s += "\tPay: [" + frame.Payload.Count.ToString("D03")  +"] \t ";
            foreach (byte b in frame.Payload)
            {
                s += b.ToString("X2") + " ";
            }
           
            // The field breakdown is empty when the payload is empty, no definition is set, or no
            // matching command exists.
            s += Environment.NewLine + FormatPayloadFields(frame);

            //add crc data
            s += "\tCRC\t\t ";
            foreach (byte b in frame.Crc)
            {
                s += b.ToString("X2") + " ";
            }
            // CheckCrcSum's result ends with a newline, closing the CRC line.
            s += " " + CheckCrcSum(frame);
            
            //add rawframe for debug purpose         
            s += "Raw-Frame:  [" + frame.rawFrame.Count.ToString("D03") + "]: ";
            foreach(byte b in frame.rawFrame)
            {
                s += b.ToString("X2") + " ";
            }
             s += Environment.NewLine;

             //add slip data for debug purpose
            s += "Slip-Frame: [" + frame.slipEncodedFrame.Count.ToString("D03") + "]: ";
            foreach (byte b in frame.slipEncodedFrame)
            {
                s += b.ToString("X2") + " ";
            }
            s += Environment.NewLine;
            s += Environment.NewLine;
            
            // The error block appears only when the frame recorded at least one message.
            if(frame.ErrMesgs.Count > 0)
            {
                s += "********* Frame Errors *********" + Environment.NewLine;
                foreach(string err in frame.ErrMesgs)
                {
                    s += err + Environment.NewLine;
                }
                s += "********************************" + Environment.NewLine;
            }
            // The report ends with blank lines after the optional error block.
            s += Environment.NewLine;
            s += Environment.NewLine;
            return s;
        }
    }
}
