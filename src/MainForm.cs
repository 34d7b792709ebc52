using System;
using System.Drawing;
using System.Windows.Forms;

namespace uSMS
{
    class MainForm : Form
    {
        CSMS sms;
        string port;
        Label info = new Label();
        ListBox messages = new ListBox();

        public MainForm(string port)
        {
            this.port = port;
            Text = "uSMS";
            ClientSize = new Size(420, 300);
            info.SetBounds(8, 8, 404, 20);
            messages.SetBounds(8, 32, 404, 220);
            Controls.AddRange(new Control[] { info, messages });
            Load += new EventHandler(MainForm_Load);
        }
        void MainForm_Load(object sender, EventArgs e)
        {
            sms = new CSMS(port);
            sms.InfoRecived += new CSMS.phoneInfoRecived(sms_InfoRecived);
            sms.recivedMsg += new CSMS.SMSRecived(sms_recivedMsg);
            showInfo();
            sms.ask_model();
            sms.ask_smsc();
        }
        void showInfo()
        {
            info.Text = sms.brand + " " + sms.model + "  SMSC: " + sms.smsc + "  Can receive: " + sms.canRecive;
        }
        // CSMS raises its events on the port's thread.
        void sms_InfoRecived(object source, CSMS.phoneInfo infoType, string text)
        {
            BeginInvoke(new MethodInvoker(showInfo));
        }
        void sms_recivedMsg(object source, string msg, string fromNr)
        {
            BeginInvoke(new MethodInvoker(delegate { messages.Items.Add(fromNr + ": " + msg); }));
        }
    }
}
