using System.Collections.Generic;

namespace WelteZo
{
    /// <summary>
    /// HCI_CMDs is the root of the hci command base, the catalogue of all endpoints and their commands
    /// that is read from and written to an xml file.
    /// </summary>
    public class HCI_CMDs
    {
        /// <summary>
        /// The name of the frame type, printed in front of each formatted frame.
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// All endpoints known to the catalogue.
        /// </summary>
        public List<WmCommandEndpoint> Endpoints { get; set; } = new List<WmCommandEndpoint>();
    }

    /// <summary>
    /// WmCommandEndpoint describes one destination endpoint of the module and its commands.
    /// </summary>
    public class WmCommandEndpoint
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public List<WmCommand> WmCommands { get; set; } = new List<WmCommand>();
    }

    /// <summary>
    /// WmCommand describes one message id of an endpoint and the fields of its payload.
    /// </summary>
    public class WmCommand
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public List<WmPayload> Payload { get; set; } = new List<WmPayload>();
    }

    /// <summary>
    /// WmPayload describes one payload field. A Length of -1 takes the rest of the payload.
    /// </summary>
    public class WmPayload
    {
        public string Name { get; set; }

        public int Length { get; set; }

        /// <summary>
        /// "LSB first" or "MSB first".
        /// </summary>
        public string ByteOrder { get; set; }

        public bool HideNumValue { get; set; }

        public bool Optional { get; set; }

        public long DefaultValue { get; set; }
    }
}
