/*
 * Encrypts and decrypts strings with AES. The 32-byte key is derived by PBKDF2 from the fixed pass
 * phrase and salt, so both directions get the same key. EncryptString writes the IV first and the
 * ciphertext after it, and DecryptString expects input in that layout.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

// Reversible encryption of short texts stored in the database (hd_valid): AES with a random IV, Base64 text out.
public static class Encrypt
{
    private const string pass_phrase = "Mohaseb.hd_valid";
    private static readonly byte[] salt = Encoding.UTF8.GetBytes("mohaseb-salt");

    private static Aes create_aes()
    {
        Aes aes = Aes.Create();
        aes.Key = new Rfc2898DeriveBytes(pass_phrase, salt, 1000).GetBytes(32);
        return aes;
    }

    public static string EncryptString(string plain_text)
    {
        using (Aes aes = create_aes())
        using (MemoryStream ms = new MemoryStream())
        {
            ms.Write(aes.IV, 0, aes.IV.Length);
            // Disposing the CryptoStream before ToArray flushes the final padded block. ToArray
            // still works on the closed MemoryStream.
            using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
            {
                byte[] data = Encoding.UTF8.GetBytes(plain_text);
                cs.Write(data, 0, data.Length);
            }
            return Convert.ToBase64String(ms.ToArray());
        }
    }

    public static string DecryptString(string cipher_text)
    {
        byte[] data = Convert.FromBase64String(cipher_text);
        using (Aes aes = create_aes())
        {
            // AES blocks are 128 bits, so the first 16 bytes are taken as the IV and the rest as
            // ciphertext.
            byte[] iv = new byte[aes.BlockSize / 8];
            Array.Copy(data, iv, iv.Length);
            aes.IV = iv;
            using (MemoryStream ms = new MemoryStream(data, iv.Length, data.Length - iv.Length))
            using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
            using (StreamReader sr = new StreamReader(cs, Encoding.UTF8))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
