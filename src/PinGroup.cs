using System.Collections.Generic;

namespace CYNOTEC.Controls
{
    /// <summary>
    /// One port: its pins by index in group, each index being the pin's bit in the port value.
    /// </summary>
    public class PinGroup
    {
        private readonly int _port;
        private readonly Dictionary<int, IConnectorPin> _pins = new Dictionary<int, IConnectorPin>();

        public PinGroup(int port)
        {
            _port = port;
        }

        public int Port
        {
            get
            {
                return _port;
            }
        }

        public Dictionary<int, IConnectorPin> Pins
        {
            get
            {
                return _pins;
            }
        }
    }
}
