/*
 * Decodes one 7-bit and one UCS-2 SMS-DELIVER PDU with the same decoder object and checks each
 * text and sender. The first sender has an odd digit count, so its F filler must be dropped.
 */
using Xunit;

namespace uSMS
{
    public class PDUdecoderTests
    {
        [Fact]
        public void DecodesSevenBitAndUcs2Messages()
        {
            PDUdecoder pdu = new PDUdecoder();
            pdu.GetPDU("0691540493000004099174193254F60000622131211400000CC3B0B90002806A01D07B0D");
            Assert.Equal("Café @ 5£ ok", pdu.Message);
            Assert.Equal("479123456", pdu.SenderMobileno);
            pdu.GetPDU("069154049300000408817856341200086221312114000016005A00FC007200690063006800202192002067714EAC");
            Assert.Equal("Zürich → 東京", pdu.Message);
            Assert.Equal("87654321", pdu.SenderMobileno);
        }
    }
}
