/*
 * Makes and checks salted PBKDF2 password hashes kept as one dollar-separated string.
 * CreatePasswordHash writes the iteration count, salt and hash into that string. VerifyPassword
 * reads them back and re-derives with the stored settings rather than the current constants.
 */
using System;
using System.Security.Cryptography;

namespace Zalbevan.CDMS.Common
{
    /// <summary>
    /// Password hashes: "PBKDF2$iterations$salt$hash" (salt and hash in base64, PBKDF2 with
    /// HMAC-SHA1, 16-byte salt, 32-byte hash).
    /// </summary>
    public static class PBKDF2
    {
        private const string Prefix = "PBKDF2$";
        /// <summary>
        /// Raising this affects only new hashes; older strings keep their own count in the second
        /// field.
        /// </summary>
        private const int Iterations = 10000;
        private const int SaltSize = 16;
        private const int HashSize = 32;

        public static string CreatePasswordHash(string password)
        {
            byte[] salt = new byte[SaltSize];
            // A fresh random salt on each call, so hashing one password twice gives different
            // strings.
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);
            byte[] hash = Derive(password, salt, Iterations, HashSize);
            return Prefix + Iterations + "$" + Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(hash);
        }

        /// <summary>True when the stored value is a hash made by CreatePasswordHash (not a plain password).</summary>
        public static bool IsHashed(string storedPassword)
        {
            // Base64 never contains '$', so a string made by CreatePasswordHash splits into
            // exactly four parts.
            return !string.IsNullOrEmpty(storedPassword) && storedPassword.StartsWith(Prefix, StringComparison.Ordinal)
                && storedPassword.Split('$').Length == 4;
        }

        public static bool VerifyPassword(string password, string storedPassword)
        {
            if (password == null || !IsHashed(storedPassword))
                return false;
            try
            {
                string[] parts = storedPassword.Split('$');
                int iterations = int.Parse(parts[1]);
                byte[] salt = Convert.FromBase64String(parts[2]);
                byte[] expected = Convert.FromBase64String(parts[3]);
                // Deriving at the stored hash's length makes both arrays the same size for the
                // byte loop.
                byte[] actual = Derive(password, salt, iterations, expected.Length);
                // Every byte difference is ORed in instead of returning at the first mismatch, so
                // the loop always runs the full length.
                int diff = 0;
                for (int i = 0; i < expected.Length; i++)
                    diff |= expected[i] ^ actual[i];
                return diff == 0;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static byte[] Derive(string password, byte[] salt, int iterations, int size)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password ?? string.Empty, salt, iterations))
                return pbkdf2.GetBytes(size);
        }
    }
}
