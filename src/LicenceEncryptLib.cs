using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace EncrtiptionLibrary
{
    ///<summary>
    ///Library for encrypting licence
    ///</summary>
    public class LicenceEncryptLib
    {      

        ///<summary>
        ///KeyGen encrypts the key generator, the company code and the subscription date with Rijndael,
        ///using the company code and the licence type hash as the password.
        ///KeyGenerator is replaced by the SHA-256 hash of the result, which is returned.
        ///</summary>
        public static string KeyGen(ref string KeyGenerator, string companyCode, DateTime SubscriptionDateTime, string licenseTypeHash)
        {
            // The newline after KeyGenerator is where LicenseDecryptLib splits the decrypted
            // product key, so companyCode and the date come back together as its second part. The
            // date text follows the current culture.
            string productKey = Encrypt(KeyGenerator + Environment.NewLine + companyCode + SubscriptionDateTime.ToString(),
                companyCode + licenseTypeHash);
            // KeyGenerator is replaced only after encryption, so productKey is built from the
            // caller's original value.
            KeyGenerator = StringSequence.HASHString(productKey, HashAlgorithmType.HA_SHA_256);
            return productKey;
        }
       
        ///<summary>
        ///Encrypting the given String using symmetric encryption algorithm Rijndael
        ///</summary>
        public static string Encrypt(string plain, string hasher)
        {
            byte[] PlaintextBytes = System.Text.Encoding.UTF8.GetBytes(plain);
            MemoryStream ms;
            CryptoStream cs;
            byte[] passwordBytes = Encoding.UTF8.GetBytes(hasher);
            passwordBytes = SHA256.Create().ComputeHash(passwordBytes);
            Rijndael AES = Rijndael.Create();
            Rfc2898DeriveBytes AES_aux = new Rfc2898DeriveBytes(passwordBytes, SALT, 1000);
            // Key and IV come from one derivation stream in this order: 32 bytes, then the next
            // 16. Decrypt must read them the same way, with the same SALT and 1000 iterations.
            AES.Key = AES_aux.GetBytes(32);
            AES.IV = AES_aux.GetBytes(16);
            AES.Mode = CipherMode.CBC;            
            ms = new MemoryStream();
            cs = new CryptoStream(ms, AES.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(PlaintextBytes, 0, PlaintextBytes.Length);
            // Close flushes the final padded block; reading ms before it would lose the tail.
            cs.Close();
            return Convert.ToBase64String(ms.ToArray());
        }        

        ///<summary>
        ///Decrypting the given String using symmetric encryption algorithm Rijndael
        ///</summary>
        public static string Decrypt(string cipher, string hasher)
        {
            // Throws FormatException on text that is not Base64. A wrong hasher usually fails with
            // CryptographicException when cs is closed.
            byte[] CiphertextBytes = System.Convert.FromBase64String(cipher);
            MemoryStream ms;
            CryptoStream cs;
            byte[] passwordBytes = Encoding.UTF8.GetBytes(hasher);
            passwordBytes = SHA256.Create().ComputeHash(passwordBytes);
            Rijndael AES = Rijndael.Create();
            Rfc2898DeriveBytes AES_aux = new Rfc2898DeriveBytes(passwordBytes, SALT, 1000); 
            AES.Key = AES_aux.GetBytes(32);
            AES.IV = AES_aux.GetBytes(16);
            AES.Mode = CipherMode.CBC;
            ms = new MemoryStream();
            cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(CiphertextBytes, 0, CiphertextBytes.Length);
            cs.Close();
            return Encoding.UTF8.GetString(ms.ToArray());
        }


        static readonly byte[] SALT = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 
                                                   0x00, 0x00, 0x00};
    }
}
