/*
 * Packs an SMSC, a destination number and a text into the hex SMS-SUBMIT PDU, with the text as
 * 7-bit septets indexed in PDUdecoder.Alphabet.
 */
namespace uSMS
{
    // Builds the SMS-SUBMIT hex PDU that CSMS.Senddata sends with AT+CMGS.
    class PDUencoder
    {
        // Digits as swapped semi-octets, with an F filler when their count is odd.
        string swap(string digits)
        {
            if (digits.Length % 2 == 1) digits += "F";
            string swapped = "";
            for (int i = 0; i < digits.Length; i += 2) swapped += digits.Substring(i + 1, 1) + digits[i];
            return swapped;
        }
        public string GetPDU(string smsc, string number, string message)
        {
            // An empty SMSC gives 00, and ten digits give (11/2)+1 = 06, which counts the 91 type
            // octet.
            string pdu = smsc == "" ? "00" : ((smsc.Length + 1) / 2 + 1).ToString("X2") + "91" + swap(smsc);
            string digits = number.TrimStart('+');
            pdu += "0100" + digits.Length.ToString("X2") + (number.StartsWith("+") ? "91" : "81") + swap(digits);
            // TP-UDL counts septets, so "Hi" gives 02.
            pdu += "0000" + message.Length.ToString("X2");
            // Eight characters pack into (56+7)/8 = 7 octets.
            byte[] ud = new byte[(message.Length * 7 + 7) / 8];
            for (int s = 0; s < message.Length; s++)
            {
                int septet = PDUdecoder.Alphabet.IndexOf(message[s]);
                // A character outside the alphabet is sent as '?'.
                if (septet < 0) septet = PDUdecoder.Alphabet.IndexOf('?');
                int bit = s * 7;
                ud[bit / 8] |= (byte)(septet << bit % 8);
                // A septet at bit 7 puts its low bit in the octet before and its other six bits
                // here.
                if (bit % 8 > 1) ud[bit / 8 + 1] |= (byte)(septet >> 8 - bit % 8);
            }
            foreach (byte octet in ud) pdu += octet.ToString("X2");
            return pdu;
        }
    }
}
