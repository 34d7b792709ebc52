/*
 * Shows a window for a phone reached through CSMS on the port named at start: a line of phone
 * details, a list of received messages, and number and text boxes with a Send button. The CSMS
 * object is built in the Load handler, so send_Click relies on Load having run. Its two events are
 * wired before the model and SMSC are asked for, so no answer is missed. The event handlers pass
 * their UI work to the form's thread with BeginInvoke.
 */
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
        TextBox number = new TextBox();
        TextBox text = new TextBox();
        Button send = new Button();

        public MainForm(string port)
        {
            this.port = port;
            Text = "uSMS";
            ClientSize = new Size(420, 300);
            info.SetBounds(8, 8, 404, 20);
            messages.SetBounds(8, 32, 404, 220);
            number.SetBounds(8, 264, 120, 24);
            text.SetBounds(136, 264, 196, 24);
            send.SetBounds(340, 262, 72, 28);
            send.Text = "Send";
            send.Click += new EventHandler(send_Click);
            Controls.AddRange(new Control[] { info, messages, number, text, send });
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
            // All four values are read whichever event arrived, so one refresh serves every info
            // type.
            info.Text = sms.brand + " " + sms.model + "  SMSC: " + sms.smsc + "  Can receive: " + sms.canRecive;
        }
        // CSMS raises its events on the port's thread.
        void sms_InfoRecived(object source, CSMS.phoneInfo infoType, string info)
        {
            BeginInvoke(new MethodInvoker(showInfo));
        }
        void sms_recivedMsg(object source, string msg, string fromNr)
        {
            BeginInvoke(new MethodInvoker(delegate { messages.Items.Add(fromNr + ": " + msg); }));
        }
        // Ctrl-Z ends the PDU for AT+CMGS; Senddata's halving of the length leaves it out.
        void send_Click(object sender, EventArgs e)
        {
            sms.Senddata(new PDUencoder().GetPDU(sms.smsc, number.Text, text.Text) + (char)26);
        }
    }
}
