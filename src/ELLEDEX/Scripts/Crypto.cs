using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class Crypto {

    //AES with the key derived from the secret; the random IV is kept before the cipher text
    public static string EncryptStringAES(string plainText, string sharedSecret)
    {
        using (Aes aes = Aes.Create())
        {
            // The SHA-256 of any secret is 32 bytes, so the key is always AES-256.
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(sharedSecret));
            // A new IV on each call makes equal texts encrypt differently.
            aes.GenerateIV();
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
            return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
        }
    }
}
