/*
 * Names the serial port to open; the constructor rejects a null or empty name with
 * ArgumentException.
 */
using System;

namespace Communication.Channel.Serial
{
    public class SerialAddress : Address
    {
        public SerialAddress(String portName)
        {
            if (string.IsNullOrEmpty(portName))
            {
                throw new ArgumentException();
            }

            this.portName = portName;
        }

        public string GetPortName()
        {
            return portName;
        }

        private string portName;
    }
}
