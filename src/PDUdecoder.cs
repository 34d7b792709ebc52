using System;

namespace uSMS
{
    // Decodes the SMS-DELIVER PDU line that AT+CMGR gives in PDU mode.
    class PDUdecoder
    {
        // GSM 03.38 default alphabet, indexed by septet value (0x1B is the escape to the extension table).
        public const string Alphabet = "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞ\u001BÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?" +
            "¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";
        public string Message;
        public string SenderMobileno;

        int octet(string pdu, int index)
        {
            return Convert.ToInt32(pdu.Substring(index * 2, 2), 16);
        }
        public void GetPDU(string pdu)
        {
            int at = octet(pdu, 0) + 2; // past the SMSC part and the first octet
            int digits = octet(pdu, at);
            SenderMobileno = "";
            for (int d = 0; d < digits; d++) SenderMobileno += pdu[(at + 2) * 2 + (d ^ 1)];
            at += 2 + (digits + 1) / 2; // at TP-PID, then TP-DCS, 7 octets TP-SCTS, TP-UDL
            int dcs = octet(pdu, at + 1);
            int udl = octet(pdu, at + 9);
            at += 10;
            Message = "";
            if ((dcs & 0x0C) == 0x08)
            {
                for (int i = 0; i < udl; i += 2) Message += (char)(octet(pdu, at + i) << 8 | octet(pdu, at + i + 1));
                return;
            }
            for (int s = 0; s < udl; s++)
            {
                int bit = s * 7;
                int septet = octet(pdu, at + bit / 8) >> bit % 8;
                if (bit % 8 > 1) septet |= octet(pdu, at + bit / 8 + 1) << 8 - bit % 8;
                Message += Alphabet[septet & 0x7F];
            }
        }
    }
}
