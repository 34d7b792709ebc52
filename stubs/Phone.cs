// Stand-in GSM phone, not part of uSMS: answers the AT commands uSMS sends, on standard input and
// output (stubs/phone puts it behind a pty). Arguments: own number, SMSC, maker, model.
// A message sent to its own number comes back as an SMS-DELIVER announced with +CMTI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

class Phone
{
    static Stream output = Console.OpenStandardOutput();
    static List<string> stored = new List<string>();

    static void Write(string text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        output.Write(bytes, 0, bytes.Length);
        output.Flush();
    }
    static void Say(params string[] lines)
    {
        foreach (string line in lines) Write("\r\n" + line + "\r\n");
    }
    // Swaps the semi-octets of each pair, as addresses and time stamps are kept.
    static string Swap(string text)
    {
        StringBuilder swapped = new StringBuilder();
        for (int i = 0; i + 1 < text.Length; i += 2) swapped.Append(text[i + 1]).Append(text[i]);
        return swapped.ToString();
    }
    static void Main(string[] args)
    {
        string own = args[0], smsc = args.Length > 1 ? args[1] : "+4540390000";
        string maker = args.Length > 2 ? args[2] : "Acme", model = args.Length > 3 ? args[3] : "M1";
        Stream input = Console.OpenStandardInput();
        StringBuilder line = new StringBuilder();
        int pduOctets = -1, reference = 0, c;
        while ((c = input.ReadByte()) >= 0)
        {
            if (c == '\n') continue;
            if (c != (pduOctets >= 0 ? 26 : '\r'))
            {
                line.Append((char)c);
                continue;
            }
            // ATE1: the line is echoed whole, as one write.
            Write(line.ToString() + (char)c);
            string command = line.ToString().Trim().ToUpper();
            line.Length = 0;
            if (pduOctets >= 0)
            {
                string pdu = command;
                int smscOctets = Convert.ToInt32(pdu.Substring(0, 2), 16) + 1;
                string tpdu = pdu.Substring(smscOctets * 2);
                bool wrongLength = tpdu.Length != pduOctets * 2;
                pduOctets = -1;
                if (wrongLength)
                {
                    Say("+CMS ERROR: 304");
                    continue;
                }
                // SMS-SUBMIT: first octet, TP-MR, TP-DA, then TP-PID, TP-DCS, TP-UDL, TP-UD.
                int digits = Convert.ToInt32(tpdu.Substring(4, 2), 16);
                string address = tpdu.Substring(4, 4 + (digits + 1) / 2 * 2);
                string number = Swap(address.Substring(4)).Substring(0, digits);
                Console.Error.WriteLine("SMS to " + (address.Substring(2, 2) == "91" ? "+" : "") + number + ": " + pdu);
                Say("+CMGS: " + ++reference, "OK");
                if (number != own.TrimStart('+')) continue;
                string rest = tpdu.Substring(4 + address.Length);
                stored.Add(pdu.Substring(0, smscOctets * 2) + "04" + address + rest.Substring(0, 4) +
                    Swap(DateTime.Now.ToString("yyMMddHHmmss")) + "00" + rest.Substring(4));
                Say("+CMTI: \"SM\"," + stored.Count);
                continue;
            }
            int index;
            if (command == "") continue;
            // Any AT+CNMI setting gets OK and is not applied: a message to its own number is
            // announced with +CMTI whatever was set, where a phone follows the setting.
            if (command == "AT" || command.StartsWith("AT+CNMI=") || command == "AT+CMGF=0") Say("OK");
            else if (command == "AT+CSCA?") Say("+CSCA: \"" + smsc + "\",145", "OK");
            else if (command == "AT+CGMI") Say(maker, "OK");
            else if (command == "AT+GMM") Say(model, "OK");
            else if (command.StartsWith("AT+CPMS="))
            {
                // The total is fixed at 30 and the used count is the same for all three memories,
                // where a phone reports each memory's own figures.
                string use = stored.Count + ",30";
                Say("+CPMS: " + use + "," + use + "," + use, "OK");
            }
            else if (command.StartsWith("AT+CMGR=") && int.TryParse(command.Substring(8), out index))
            {
                if (index < 1 || index > stored.Count) Say("+CMS ERROR: 321");
                else
                {
                    string pdu = stored[index - 1];
                    int smscOctets = Convert.ToInt32(pdu.Substring(0, 2), 16) + 1;
                    // The status is always 0 (received unread), even on a second read, where a
                    // phone marks a read message 1.
                    Say("+CMGR: 0,," + (pdu.Length / 2 - smscOctets) + "\r\n" + pdu, "OK");
                }
            }
            else if (command.StartsWith("AT+CMGS=") && int.TryParse(command.Substring(8), out index))
            {
                pduOctets = index;
                Write("\r\n> ");
            }
            else Say("ERROR");
        }
    }
}
