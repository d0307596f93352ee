// Stand-in for SAP (PI) in the tractor sale order exchange (TractorPurchaseController, job J36). SAP takes the
// dealers' purchase orders as an OpenPGP message, signed by CDMS and encrypted to SAP, holding the
// TractorSaleOrderUpload XML, and answers with an MT_PRIVINOR_TractorSaleOrderUpload_Sen_Res XML (one record per
// order line: MessageID, DealerCode, OrderNo, SAP_Sales_Order_No, Message, Status S/E), signed and encrypted the
// same way, which it posts to CDMS's TractorOrderResponseFromSAP?op=to. One key pair of this machine stands for
// both sides: the files and pass phrase the web application's Web.config names (PGPPublicKeyPath,
// PGPPrivateKeyPath, PGPPassPhrase).
//   POST sap/tractorsaleorderupload      body: the PGP message (as PushTractorOrderToSAP or PushTractorOrderStringToSAP
//                                        give it); decrypts it, checks the signature, books a sales order per order
//                                        number and answers with the PGP response message.
//   GET  sap/tractorsaleorderupload/run  SAP's own cycle: pulls PushTractorOrderStringToSAP from CDMS (query cdms, the
//                                        program's address, default http://127.0.0.1:$CDMS_PORT), answers it as above
//                                        and posts the answer to TractorOrderResponseFromSAP; returns CDMS's reply.
// The decrypted orders and the answers are recorded beside the requests under sap/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Security;

namespace OutsideServices
{
    public class Sap : IStandIn
    {
        const string Namespace = "http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload";
        /// <summary>
        /// Keeps the sales order number per dealer and order number in memory only, so a repeated
        /// order gets its first number back until this process restarts, while the counter file
        /// goes on counting.
        /// </summary>
        static readonly Dictionary<string, string> booked = new Dictionary<string, string>();

        public string Name { get { return "sap"; } }

        public string Answer(string path, NameValueCollection query, string body)
        {
            path = path.Trim('/').ToLowerInvariant();
            if (path == "tractorsaleorderupload")
                return Upload(body);
            if (path == "tractorsaleorderupload/run")
            {
                string cdms = (query["cdms"] ?? "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("CDMS_PORT") ?? "8049")).TrimEnd('/');
                string orders;
                using (var web = new WebClient { Encoding = Encoding.UTF8 })
                    orders = web.DownloadString(cdms + "/API/CDMS/TractorPurchase/PushTractorOrderStringToSAP");
                if (!orders.Contains("BEGIN PGP MESSAGE"))
                    return orders;
                string answer = Upload(orders);
                using (var web = new WebClient { Encoding = Encoding.UTF8 })
                {
                    web.Headers[HttpRequestHeader.ContentType] = "text/plain";
                    return web.UploadString(cdms + "/API/CDMS/TractorPurchase/TractorOrderResponseFromSAP?op=to", answer);
                }
            }
            throw new ArgumentException("unknown path " + path);
        }

        /// <summary>Decrypts and verifies the orders, books them and returns the signed and encrypted answer.</summary>
        static string Upload(string body)
        {
            body = (body ?? "").Trim();
            if (body.StartsWith("\""))
                body = JsonConvert.DeserializeObject<string>(body);
            if (!body.Contains("BEGIN PGP MESSAGE"))
                throw new ArgumentException("the body is not an OpenPGP message");
            string xml = DecryptAndVerify(body.Replace("'", "\""));
            Program.Record("sap", ".orders.xml", xml);

            var records = XDocument.Parse(xml).Descendants().Where(e => e.Name.LocalName == "Records").ToList();
            if (records.Count == 0)
                throw new ArgumentException("no Records in the order upload");
            var answer = new XElement(XName.Get("MT_PRIVINOR_TractorSaleOrderUpload_Sen_Res", Namespace),
                new XAttribute(XNamespace.Xmlns + "ns1", Namespace));
            foreach (XElement record in records)
            {
                Func<string, string> field = name => (string)record.Elements().FirstOrDefault(e => e.Name.LocalName.Equals(name, StringComparison.OrdinalIgnoreCase)) ?? "";
                string orderNo = field("OrderNo"), dealer = field("dealer_code"), material = field("material_no");
                int quantity;
                // Only checks that an order number, dealer and material are present and that the
                // quantity is a positive whole number; the material is not looked up and nothing
                // is priced or reserved, and booking gives just a number.
                string error = orderNo == "" ? "Order number missing"
                    : dealer == "" ? "Dealer code missing"
                    : material == "" ? "Material number missing"
                    : !int.TryParse(field("quantity"), out quantity) || quantity <= 0 ? "Quantity must be a positive number"
                    : null;
                string salesOrderNo = "";
                if (error == null)
                    lock (booked)
                        if (!booked.TryGetValue(dealer + "|" + orderNo, out salesOrderNo))
                            booked[dealer + "|" + orderNo] = salesOrderNo = NextSalesOrder();
                answer.Add(new XElement("Records",
                    new XElement("MessageID", Guid.NewGuid().ToString("N")),
                    new XElement("DealerCode", dealer),
                    new XElement("OrderNo", orderNo),
                    new XElement("SAP_Sales_Order_No", salesOrderNo),
                    new XElement("Message", error ?? "Sales order " + salesOrderNo + " created for " + material + " x " + field("quantity")),
                    new XElement("Status", error == null ? "S" : "E")));
            }
            string response = answer.ToString(SaveOptions.DisableFormatting);
            Program.Record("sap", ".answer.xml", response);
            return SignAndEncrypt(response);
        }

        /// <summary>The next SAP sales order number, counted in a file beside the records so it survives restarts.</summary>
        static string NextSalesOrder()
        {
            // Sales order numbers come from a counter file, not from any number range of the
            // ordering system; with no file yet the first number is 4500000001.
            string file = Path.Combine(Environment.GetEnvironmentVariable("CDMS_STUBS_DIR") ?? "/tmp/cdms-outside", "sap", "sales-order.last");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            long last = File.Exists(file) ? long.Parse(File.ReadAllText(file).Trim()) : 4500000000L;
            File.WriteAllText(file, (last + 1).ToString());
            return (last + 1).ToString();
        }

        static string DecryptAndVerify(string armored)
        {
            using (Stream input = PgpUtilities.GetDecoderStream(new MemoryStream(Encoding.ASCII.GetBytes(armored))))
            {
                var factory = new PgpObjectFactory(input);
                PgpObject first = factory.NextPgpObject();
                var encryptedList = first as PgpEncryptedDataList ?? (PgpEncryptedDataList)factory.NextPgpObject();
                PgpSecretKeyRingBundle secretKeys = SecretKeys();
                PgpPublicKeyEncryptedData encrypted = encryptedList.GetEncryptedDataObjects().Cast<PgpPublicKeyEncryptedData>()
                    .FirstOrDefault(d => secretKeys.GetSecretKey(d.KeyId) != null);
                if (encrypted == null)
                    throw new ArgumentException("the message is not encrypted to SAP's key");
                PgpPrivateKey privateKey = secretKeys.GetSecretKey(encrypted.KeyId).ExtractPrivateKey(Setting("PGPPassPhrase").ToCharArray());

                factory = new PgpObjectFactory(encrypted.GetDataStream(privateKey));
                PgpObject message = factory.NextPgpObject();
                if (message is PgpCompressedData compressed)
                {
                    factory = new PgpObjectFactory(compressed.GetDataStream());
                    message = factory.NextPgpObject();
                }
                var onePass = message as PgpOnePassSignatureList;
                if (onePass == null)
                    throw new ArgumentException("the message is not signed");
                var literal = (PgpLiteralData)factory.NextPgpObject();
                byte[] data;
                using (var buffer = new MemoryStream())
                {
                    literal.GetInputStream().CopyTo(buffer);
                    data = buffer.ToArray();
                }
                PgpOnePassSignature ops = onePass[0];
                PgpPublicKey signer = PublicKeys().GetPublicKey(ops.KeyId);
                if (signer == null)
                    throw new ArgumentException("the message is signed by an unknown key");
                ops.InitVerify(signer);
                ops.Update(data);
                var signatures = (PgpSignatureList)factory.NextPgpObject();
                if (!ops.Verify(signatures[0]))
                    throw new ArgumentException("the signature does not match the message");
                if (encrypted.IsIntegrityProtected() && !encrypted.Verify())
                    throw new ArgumentException("the message failed its integrity check");
                return Encoding.UTF8.GetString(data);
            }
        }

        static string SignAndEncrypt(string text)
        {
            PgpPublicKey encryptionKey = PublicKeys().GetKeyRings().Cast<PgpPublicKeyRing>()
                .SelectMany(r => r.GetPublicKeys().Cast<PgpPublicKey>()).First(k => k.IsEncryptionKey);
            PgpSecretKey signingKey = SecretKeys().GetKeyRings().Cast<PgpSecretKeyRing>()
                .SelectMany(r => r.GetSecretKeys().Cast<PgpSecretKey>()).First(k => k.IsSigningKey);
            PgpPrivateKey privateKey = signingKey.ExtractPrivateKey(Setting("PGPPassPhrase").ToCharArray());
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            var output = new MemoryStream();
            using (var armor = new ArmoredOutputStream(output))
            {
                var encryptedGenerator = new PgpEncryptedDataGenerator(SymmetricKeyAlgorithmTag.Aes256, true, new SecureRandom());
                encryptedGenerator.AddMethod(encryptionKey);
                using (Stream encryptedOut = encryptedGenerator.Open(armor, new byte[1 << 16]))
                {
                    var compressedGenerator = new PgpCompressedDataGenerator(CompressionAlgorithmTag.Zip);
                    using (Stream compressedOut = compressedGenerator.Open(encryptedOut))
                    {
                        var signatureGenerator = new PgpSignatureGenerator(signingKey.PublicKey.Algorithm, HashAlgorithmTag.Sha256);
                        signatureGenerator.InitSign(PgpSignature.BinaryDocument, privateKey);
                        signatureGenerator.GenerateOnePassVersion(false).Encode(compressedOut);
                        using (Stream literalOut = new PgpLiteralDataGenerator().Open(compressedOut, PgpLiteralData.Binary, "data", bytes.Length, DateTime.UtcNow))
                        {
                            literalOut.Write(bytes, 0, bytes.Length);
                            signatureGenerator.Update(bytes, 0, bytes.Length);
                        }
                        signatureGenerator.Generate().Encode(compressedOut);
                    }
                }
            }
            return Encoding.ASCII.GetString(output.ToArray());
        }

        static PgpPublicKeyRingBundle PublicKeys()
        {
            using (Stream keyIn = PgpUtilities.GetDecoderStream(File.OpenRead(KeyFile("PGPPublicKeyPath"))))
                return new PgpPublicKeyRingBundle(keyIn);
        }

        static PgpSecretKeyRingBundle SecretKeys()
        {
            using (Stream keyIn = PgpUtilities.GetDecoderStream(File.OpenRead(KeyFile("PGPPrivateKeyPath"))))
                return new PgpSecretKeyRingBundle(keyIn);
        }

        /// <summary>The web application's folder (beside stubs/ in the repository).</summary>
        static string WebApp
        {
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "ZalbevanCDMSWebAPI")); }
        }

        /// <summary>An appSettings value of the web application's Web.config.</summary>
        static string Setting(string key)
        {
            XElement add = XDocument.Load(Path.Combine(WebApp, "Web.config")).Descendants("appSettings").Elements("add")
                .FirstOrDefault(e => (string)e.Attribute("key") == key);
            if (add == null)
                throw new InvalidOperationException("Web.config has no setting " + key);
            return (string)add.Attribute("value");
        }

        static string KeyFile(string key)
        {
            string path = Setting(key);
            return path.StartsWith("~") ? Path.Combine(WebApp, path.TrimStart('~', '/')) : path;
        }
    }
}
