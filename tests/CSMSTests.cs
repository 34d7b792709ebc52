using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace uSMS
{
    // CSMS as MainForm uses it, on the stand-in phone of stubs/, started on a link of its own.
    public class CSMSTests : IDisposable
    {
        string link = Path.Combine(Path.GetTempPath(), "uSMS-" + Guid.NewGuid().ToString("N"));
        Process phone;

        CSMS connect(string arguments)
        {
            // Four levels up from the test binary's folder, to the repository's stubs/phone
            // script.
            string stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/phone");
            phone = Process.Start(new ProcessStartInfo("bash", stubs + " " + link + " " + arguments) { UseShellExecute = false });
            // The link exists only once the script has made the pty, so CSMS is not opened before
            // then.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(link), 20000));
            return new CSMS(link);
        }
        public void Dispose()
        {
            phone.Kill();
            File.Delete(link);
            // Only the socat test makes this name, and File.Delete does nothing when a file is
            // missing.
            File.Delete(link + "p");
        }
        [Fact]
        public void ConnectsAndAsksPhoneInformation()
        {
            CSMS sms = connect("4512345678 +4540390000 Acme M1");
            List<string> infos = new List<string>();
            sms.InfoRecived += delegate(object source, CSMS.phoneInfo infoType, string info) { infos.Add(infoType + " " + info); };
            Assert.True(SpinWait.SpinUntil(() => sms.canRecive, 5000));
            sms.ask_model();
            sms.ask_smsc();
            Assert.True(SpinWait.SpinUntil(() => infos.Count == 4, 5000));
            // The SMSC is expected without the + that the phone sends in +CSCA.
            Assert.Equal(new[] { "canRecive true", "manufacturer Acme", "model M1", "smsc 4540390000" }, infos);
            Assert.Equal("Acme M1 4540390000", sms.brand + " " + sms.model + " " + sms.smsc);
        }
        [Fact]
        public void SendsAnSms()
        {
            CSMS sms = connect("4512345678");
            sms.ask_smsc();
            Assert.True(SpinWait.SpinUntil(() => sms.smsc != "", 5000));
            sms.Senddata(new PDUencoder().GetPDU(sms.smsc, "+4798765432", "Hello there") + (char)26);
            // sendBusy must already be set when Senddata returns, and must clear within five
            // seconds.
            Assert.True(sms.sendBusy);
            Assert.True(SpinWait.SpinUntil(() => !sms.sendBusy, 5000));
        }
        [Fact]
        public void ReceivesAnSmsSentToItsOwnNumber()
        {
            // An odd number of digits: the F filler on the way out and back.
            CSMS sms = connect("451234567");
            string received = null;
            sms.recivedMsg += delegate(object source, string msg, string fromNr) { received = fromNr + ": " + msg; };
            // The SMSC is not asked for here, so the PDU may start with 00.
            sms.Senddata(new PDUencoder().GetPDU(sms.smsc, "451234567", "Ping 2 £@") + (char)26);
            Assert.True(SpinWait.SpinUntil(() => received != null, 5000));
            Assert.Equal("451234567: Ping 2 £@", received);
        }
        [Fact]
        public void FetchesAMessageWhoseNotificationComesInTwoReads()
        {
            // The test plays the phone on a bare pty pair, so +CMTI can come in two writes.
            phone = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + link + ",raw,echo=0 PTY,link=" + link + "p,raw,echo=0") { UseShellExecute = false });
            Assert.True(SpinWait.SpinUntil(() => File.Exists(link + "p"), 20000));
            CSMS sms = new CSMS(link);
            System.IO.Ports.SerialPort other = new System.IO.Ports.SerialPort(link + "p");
            other.Open();
            // +CMTI is split over two writes 300 ms apart, and CSMS must join them to read index
            // 3.
            other.Write("\r\n+CMTI: \"SM\"");
            Thread.Sleep(300);
            other.Write(",3\r\n");
            other.ReadTimeout = 5000;
            // This throws TimeoutException, failing the test, unless AT+CMGR=3 arrives within five
            // seconds.
            other.ReadTo("AT+CMGR=3");
        }
    }
}
