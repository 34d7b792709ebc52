using System.IO.Ports;
using System.Threading;

namespace uSMS
{
    // Mono's SerialPort never raises DataReceived: this one raises it from a thread that polls
    // BytesToRead while the port is open. CSMS never reads the event's arguments.
    class SerialPort : System.IO.Ports.SerialPort
    {
        public new event SerialDataReceivedEventHandler DataReceived;

        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
        }
        public new void Open()
        {
            base.Open();
            Thread poll = new Thread(delegate()
            {
                while (IsOpen)
                {
                    if (BytesToRead > 0 && DataReceived != null) DataReceived(this, null);
                    Thread.Sleep(50);
                }
            });
            poll.IsBackground = true;
            poll.Start();
        }
    }
}
