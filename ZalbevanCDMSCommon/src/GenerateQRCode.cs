using System;
using QRCoder;

namespace Zalbevan.CDMS.Common
{
    public static class GenerateQRCode
    {
        /// <summary>An HTML img tag showing the QR code of the text (a PNG inline as base64).</summary>
        public static string GetQRCode(string text)
        {
            using (var generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text ?? string.Empty, QRCodeGenerator.ECCLevel.Q))
            {
                byte[] png = new PngByteQRCode(data).GetGraphic(5);
                return "<img src=\"data:image/png;base64," + Convert.ToBase64String(png) + "\" alt=\"QR Code\" />";
            }
        }
    }
}
