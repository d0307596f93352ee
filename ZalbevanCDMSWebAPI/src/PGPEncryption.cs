using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Hosting;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Security;

namespace Zalbevan.CDMS.WebAPI
{
    /// <summary>
    /// OpenPGP for the SAP exchange (Portable.BouncyCastle), written from its callers. Keys come from
    /// the files named by the app settings PGPPublicKeyPath (the partner's public key: encrypt to it),
    /// PGPPrivateKeyPath (our secret key: sign and decrypt with it) and PGPPassPhrase.
    /// </summary>
    public static class PGPEncryption
    {
        /// <summary>
        /// Returns armored ASCII text when armor is true, otherwise Base64 of the binary message.
        /// On any exception it sets isError and errorMessage and returns an empty string. isError
        /// is never set back to false, so callers reset it.
        /// </summary>
        public static string SignAndEncrypt(string data, ref bool isError, ref string errorMessage, bool armor)
        {
            try
            {
                PgpPublicKey encryptionKey;
                // The first encryption-capable key across all rings is used. If there is none,
                // First throws and the call reports an error.
                using (Stream keyIn = PgpUtilities.GetDecoderStream(File.OpenRead(KeyPath("PGPPublicKeyPath"))))
                    encryptionKey = new PgpPublicKeyRingBundle(keyIn).GetKeyRings().Cast<PgpPublicKeyRing>()
                        .SelectMany(r => r.GetPublicKeys().Cast<PgpPublicKey>()).First(k => k.IsEncryptionKey);
                PgpSecretKey signingKey;
                using (Stream keyIn = PgpUtilities.GetDecoderStream(File.OpenRead(KeyPath("PGPPrivateKeyPath"))))
                    signingKey = new PgpSecretKeyRingBundle(keyIn).GetKeyRings().Cast<PgpSecretKeyRing>()
                        .SelectMany(r => r.GetSecretKeys().Cast<PgpSecretKey>()).First(k => k.IsSigningKey);
                PgpPrivateKey privateKey = signingKey.ExtractPrivateKey(PassPhrase());

                byte[] bytes = Encoding.UTF8.GetBytes(data);
                var output = new MemoryStream();
                Stream target = armor ? new ArmoredOutputStream(output) : (Stream)output;
                // The true argument adds an integrity check packet to the encrypted data.
                var encryptedGenerator = new PgpEncryptedDataGenerator(SymmetricKeyAlgorithmTag.Aes256, true, new SecureRandom());
                encryptedGenerator.AddMethod(encryptionKey);
                // The 65536-byte buffer (1 << 16) lets the encrypted packet be written in chunks
                // without knowing its total length first.
                using (Stream encryptedOut = encryptedGenerator.Open(target, new byte[1 << 16]))
                {
                    var compressedGenerator = new PgpCompressedDataGenerator(CompressionAlgorithmTag.Zip);
                    using (Stream compressedOut = compressedGenerator.Open(encryptedOut))
                    {
                        var signatureGenerator = new PgpSignatureGenerator(signingKey.PublicKey.Algorithm, HashAlgorithmTag.Sha256);
                        signatureGenerator.InitSign(PgpSignature.BinaryDocument, privateKey);
                        string userId = signingKey.PublicKey.GetUserIds().Cast<string>().FirstOrDefault();
                        if (userId != null)
                        {
                            var subpackets = new PgpSignatureSubpacketGenerator();
                            subpackets.SetSignerUserId(false, userId);
                            signatureGenerator.SetHashedSubpackets(subpackets.Generate());
                        }
                        // Inside the compressed stream the order is fixed: one-pass header, then
                        // literal data, then the signature. DecryptApi looks for the literal right
                        // after the one-pass list.
                        signatureGenerator.GenerateOnePassVersion(false).Encode(compressedOut);
                        var literalGenerator = new PgpLiteralDataGenerator();
                        using (Stream literalOut = literalGenerator.Open(compressedOut, PgpLiteralData.Binary, "data", bytes.Length, DateTime.UtcNow))
                        {
                            literalOut.Write(bytes, 0, bytes.Length);
                            // The signature is fed the same bytes written to the literal packet,
                            // so it covers exactly the payload.
                            signatureGenerator.Update(bytes, 0, bytes.Length);
                        }
                        signatureGenerator.Generate().Encode(compressedOut);
                    }
                }
                if (armor)
                {
                    // Disposing the armored stream writes the armor trailer. Reading output before
                    // this gives truncated text.
                    target.Dispose();
                    return Encoding.ASCII.GetString(output.ToArray());
                }
                return Convert.ToBase64String(output.ToArray());
            }
            catch (Exception ex)
            {
                isError = true;
                errorMessage = ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads data as ASCII, so non-ASCII characters become '?' before parsing. Errors are
        /// reported the same way as in SignAndEncrypt.
        /// </summary>
        public static string DecryptApi(string data, ref bool isError, ref string errorMessage)
        {
            try
            {
                PgpObjectFactory factory;
                using (Stream input = PgpUtilities.GetDecoderStream(new MemoryStream(Encoding.ASCII.GetBytes(data))))
                {
                    factory = new PgpObjectFactory(input);
                    PgpObject first = factory.NextPgpObject();
                    // The encrypted list is accepted as the first or second object, so one leading
                    // packet of another kind is skipped.
                    var encryptedList = first as PgpEncryptedDataList ?? factory.NextPgpObject() as PgpEncryptedDataList;
                    if (encryptedList == null)
                        throw new PgpException("The content is not an OpenPGP encrypted message.");

                    PgpSecretKeyRingBundle secretKeys;
                    using (Stream keyIn = PgpUtilities.GetDecoderStream(File.OpenRead(KeyPath("PGPPrivateKeyPath"))))
                        secretKeys = new PgpSecretKeyRingBundle(keyIn);
                    PgpPublicKeyEncryptedData encrypted = null;
                    PgpPrivateKey privateKey = null;
                    // Each entry is cast to public-key encrypted data. The first entry whose key
                    // ID is in our secret ring is used.
                    foreach (PgpPublicKeyEncryptedData candidate in encryptedList.GetEncryptedDataObjects())
                    {
                        PgpSecretKey secretKey = secretKeys.GetSecretKey(candidate.KeyId);
                        if (secretKey != null)
                        {
                            encrypted = candidate;
                            privateKey = secretKey.ExtractPrivateKey(PassPhrase());
                            break;
                        }
                    }
                    if (privateKey == null)
                        throw new PgpException("The message is not encrypted to our key.");

                    factory = new PgpObjectFactory(encrypted.GetDataStream(privateKey));
                    PgpObject message = factory.NextPgpObject();
                    if (message is PgpCompressedData compressed)
                    {
                        factory = new PgpObjectFactory(compressed.GetDataStream());
                        message = factory.NextPgpObject();
                    }
                    if (message is PgpOnePassSignatureList)
                        message = factory.NextPgpObject();
                    var literal = message as PgpLiteralData;
                    if (literal == null)
                        throw new PgpException("The message holds no literal data.");
                    // Decoded as UTF-8, matching the encoding SignAndEncrypt applies to the
                    // payload.
                    using (var reader = new StreamReader(literal.GetInputStream(), Encoding.UTF8))
                        return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                isError = true;
                errorMessage = ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// A path starting with "~" goes through MapPath during a request. Otherwise, or when
        /// MapPath gives null, it is joined to the base directory: "~/Keys/a.asc" becomes
        /// BaseDirectory plus "Keys/a.asc". A missing setting throws here.
        /// </summary>
        private static string KeyPath(string setting)
        {
            string path = ConfigurationManager.AppSettings[setting];
            return path.StartsWith("~") ? (System.Web.HttpContext.Current != null ? HostingEnvironment.MapPath(path) : null) ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('~', '/')) : path;
        }

        private static char[] PassPhrase()
        {
            return (ConfigurationManager.AppSettings["PGPPassPhrase"] ?? "").ToCharArray();
        }
    }
}
