/*
 * Renders the given text as a PNG QR code and returns it as the raw HTTP response body. A null
 * query value is replaced by a fixed greeting. The QRCoder chain of generator, data, code and
 * bitmap is disposed in reverse order once the PNG bytes are copied out. Any exception is logged
 * and turned into a bare 500 response with no content.
 */
using QRCoder;
using System;
using System.Net.Http.Headers;
using System.Reflection;
using System.Web.Http;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Net;
using System.Net.Http.Formatting;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    
    [RoutePrefix("API/CDMS/QRCoder")]
    public class QRCoderController : ApiController
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region GET
        [HttpGet]
        [Route("GetQRCode")]
        public HttpResponseMessage GetQRCode(string plainText)
        {
            Bitmap QRimage;
            // If generation throws, this response is replaced by an error response, so a caller
            // does not see success without an image body.
            HttpResponseMessage result = new HttpResponseMessage(System.Net.HttpStatusCode.OK);
            try
            {
                // A missing plainText query parameter binds as null, so fixed text is substituted
                // before encoding.
                if (plainText == null)
                {
                    plainText = "Welcome to Zalbevan";
                }
                // ECC level Q lets roughly a quarter of the symbol be recovered if damaged, and
                // GetGraphic(10) draws each module as a 10 by 10 pixel square.
                using (QRCodeGenerator qrGenerator = new QRCodeGenerator())
                using (QRCodeData qrCodeData = qrGenerator.CreateQrCode(plainText, QRCodeGenerator.ECCLevel.Q))
                using (QRCode qrCode = new QRCode(qrCodeData))
                using (QRimage = qrCode.GetGraphic(10))

                using (MemoryStream ms = new MemoryStream())
                {
                    QRimage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    result = new HttpResponseMessage(HttpStatusCode.OK);
                    // ToArray copies the bytes, so the content stays valid after the stream and
                    // bitmap are disposed at the end of the using block.
                    result.Content = new ByteArrayContent(ms.ToArray());
                    result.Content.Headers.ContentType = new MediaTypeHeaderValue("image/png");
                }
            }
            catch (Exception ex)
            {

                log.Error("Error in /QRCoder/GetQRCode", ex);
                result = new HttpResponseMessage(HttpStatusCode.InternalServerError);
            }
            return result;
        }
        #endregion
    }
}
