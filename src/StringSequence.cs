using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace EncrtiptionLibrary
{
    /// <summary>
    /// Sizes used for the generated sequences
    /// </summary>
    public enum StringSequenceSize
    {
        /// <summary>
        /// LICENSE_KGN_STR_128 and TOKEN_ENC_128 share the value 128, so they are interchangeable.
        /// </summary>
        COMPANY_CDE_STR_10 = 10,
        LICENSE_KGN_STR_128 = 128,
        TOKEN_ENC_128 = 128,
        /// <summary>
        /// This value is a marker: GenerateSequence swaps it for a random length, so an exact
        /// length of 256 cannot be requested.
        /// </summary>
        RAND_128_256 = 256,
        KEY_ID_512 = 512,
        KEY_ID_1024 = 1024
    }
    /// <summary>
    /// HASH type
    /// </summary>
    public enum HashAlgorithmType
    {
        HA_SHA_256,
        HA_SHA_512
    }

    public static class StringSequence
    {
        #region Sequentor
        /// <summary>
        /// MetaTXT and LicenseReader read these entries by index. Reordering or editing one makes
        /// existing licence files unreadable. Entries 11, 13 and 14 split fields and each contains
        /// characters outside 0-9A-F, so none can occur inside hex text.
        /// </summary>
        private static readonly string[] licenceFormat = new string[]
        {
            "<<<<SELROBEX=======",
            "^^ACT KEY``",
            "|\\**PRDT : ",
            ":LT",
            "-",
            "**/|_",
            "###:SUSPACK :",
            "##",
            "##CID : ",
            "-CODE####",
            "¤@KEY`°`~| -:-",
            "<>><<",           
            "_>>>** ",
            "<>><><",
            " SelroBex Q ><>>>",
            "_DATA : ",
            "&CKECK-SUM : ",
            "'ACT : ",
            "~~DATE : ",
            "§µDATE : ",
           " ¨¨ "
        };
        #region Random Sequences
        private const string LONG_ID = "0123456789";
        private const string STRING_ID = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string TOKEN_ID = "!\"#$%&'()*+,-./0123456789:;<=>?@[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";
        private const string KEY_ID = "!\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";

        /// <summary>
        /// Abstract ID string generator
        /// Generate the given number of characters (beetween 128-256 for RAND_128_256) for a specific ID. 
        /// Character will be selected from an pull of determinated characters
        /// The system will use cryptogen service and selct pseudo-randome the indices to be used in the final string creation
        /// </summary>
        /// <param name="chars"></param>
        private static string GenerateSequence(string chars, StringSequenceSize length)
        {
            int lengthIndex = (int)length;
            // The upper bound of Next is exclusive, so lengths run from 128 to 255.
            if (length == StringSequenceSize.RAND_128_256)
            {
                System.Random ran = new System.Random();
                lengthIndex = ran.Next(128, 256);
            }


            StringBuilder result = new StringBuilder();
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                var data = new byte[4];
                // Emits exactly lengthIndex characters; zero gives an empty string.
                while (lengthIndex-- > 0)
                {
                    rng.GetBytes(data);
                    uint rnd = BitConverter.ToUInt32(data, 0); //4 byte unsinged integer
                    // Each character takes a fresh 4-byte value reduced modulo the pool size. With
                    // STRING_ID (36 characters), a value of 40 picks '4'.
                    result.Append(chars[(int)(rnd % (uint)chars.Length)]);
                }
            }

            return result.ToString();
        }
        #endregion
        #endregion SQ
        #region Licence Format 
        /// <summary>
        /// Returns the private array itself, so callers can overwrite its elements.
        /// </summary>
        public static string[] Data { get { return licenceFormat; } }
        #endregion
        #region Encoders

        /// <summary>
        /// Hexadecimal string builder.
        /// If length is chosen RAND_128_256 a random number will be generated beetween the two values and will be used to create a string with an
        /// hexaddimal charset set pattern 
        /// </summary>
        public static string GenerateHexaStringID(StringSequenceSize length)
        {
            // STRING_ID characters are one byte each, so 128 characters give 256 hex digits.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(GenerateStringID(length));

            string resultHEX = BitConverter.ToString(bytes);  // read

            resultHEX = resultHEX.Replace("-", ""); // REMOVE '-'                      

            return resultHEX;
        }
        //convert
        public static byte[] BytesFormHexText(string hex)
        {
            // Accepts BitConverter.ToString output with dashes. With an odd digit count the last
            // digit is dropped, and non-hex pairs throw FormatException.
            hex = hex.Replace("-", "");
            byte[] raw = new byte[hex.Length / 2];
            for (int i = 0; i < raw.Length; i++)
            {
                raw[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return raw;
        }
        /// <summary>
        /// Hexadecimal string builder.
        /// Converts the bytes of the given string to a hexadecimal string
        /// </summary>
        public static string StringDecToHex(string rawDataDec)
        {
            // "AB" becomes "4142". StringHexToDec decodes as ASCII, so a round trip holds only for
            // ASCII text such as Base64.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(rawDataDec);

            string resultHEX = BitConverter.ToString(bytes);  // read

            resultHEX = resultHEX.Replace("-", ""); // remove

            return resultHEX;
        }

        public static string StringHexToDec(string rawDataHex)
        {
            byte[] bytes = BytesFormHexText(rawDataHex);            

            return System.Text.Encoding.ASCII.GetString(bytes);
        }

        ///<summary>
        ///Returns generated numeric string                
        ///</summary>
        public static string GenerateLongID(StringSequenceSize length)
        {
            return GenerateSequence(LONG_ID, length);
        }


        ///<summary>
        ///Returns generated alphanumeric string  
        ///</summary>
        public static string GenerateStringID(StringSequenceSize length)
        {
            return GenerateSequence(STRING_ID, length);
        }

        ///<summary>
        ///Returns generated token string        
        ///</summary>
        public static string GenerateTokenID(StringSequenceSize length)
        {
            return GenerateSequence(TOKEN_ID, length);
        }

        ///<summary>
        ///Returns generated ultra safe key (Using all charsets possobilities) to be used as a safe communication with the user. 
        ///</summary>
        public static string GenerateKeyID(StringSequenceSize length)
        {
            return GenerateSequence(KEY_ID, length);
        }

        #endregion

        #region Hasher
        /// <summary>
        /// SHA-256 hash function.
        /// </summary>
        public static byte[] HASHByte(string rawData, HashAlgorithmType typeAlgo = HashAlgorithmType.HA_SHA_256)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(rawData));

                return bytes;
            }

        }

        /// <summary>
        /// SHA-256 hash function.
        /// </summary>
        public static string HASHString(string rawData, HashAlgorithmType typeAlgo = HashAlgorithmType.HA_SHA_256)
        {
            // Returns 64 lowercase hex digits, two per hash byte.
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(rawData));

                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder.Append(bytes[i].ToString("x2"));
                }
                return builder.ToString();
            }
            
        }

        public static string HASHString(byte[] bytesInput, HashAlgorithmType typeAlgo = HashAlgorithmType.HA_SHA_256)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = sha256.ComputeHash(bytesInput);

                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder.Append(bytes[i].ToString("x2"));
                }
                return builder.ToString();
            }

        }
        #endregion Hash

        #region  Simple Crypting without private RSA key
        /// <summary>
        /// Simple algorythm using MD5 and triple DES in ECB mode
        /// </summary>    

        public static string Encrypt(string text, string key)
        {
            using (MD5CryptoServiceProvider MD5Provider = new MD5CryptoServiceProvider())
            using (TripleDESCryptoServiceProvider TripleDESProvider = new TripleDESCryptoServiceProvider())
            {
                // The 16-byte MD5 hash is used as the Triple DES key; Decrypt must derive it the
                // same way.
                TripleDESProvider.Key = MD5Provider.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                // ECB takes no IV, so Decrypt needs only the key and the same padding.
                TripleDESProvider.Mode = CipherMode.ECB;
                TripleDESProvider.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform CryptoTransform = TripleDESProvider.CreateEncryptor())
                {
                    Byte[] TdesByteArray = System.Text.Encoding.UTF8.GetBytes(text);
                    Byte[] ByteResult = CryptoTransform.TransformFinalBlock(TdesByteArray, 0, TdesByteArray.Length);
                    return Convert.ToBase64String(ByteResult, 0, ByteResult.Length);
                }
            }
        }

        public static string Decrypt(string cipher, string text, string key)
        {
            using (MD5CryptoServiceProvider MD5Provider = new MD5CryptoServiceProvider())
            using (TripleDESCryptoServiceProvider TripleDESProvider = new TripleDESCryptoServiceProvider())
            {
                TripleDESProvider.Key = MD5Provider.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                TripleDESProvider.Mode = CipherMode.ECB;
                TripleDESProvider.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform CryptoTransform = TripleDESProvider.CreateDecryptor())
                {
                    // Throws FormatException for text that is not Base64. A wrong key usually
                    // throws CryptographicException when the padding fails to check.
                    Byte[] TdesByteArray = Convert.FromBase64String(cipher);
                    Byte[] ByteResult = CryptoTransform.TransformFinalBlock(TdesByteArray, 0, TdesByteArray.Length);
                    return System.Text.Encoding.UTF8.GetString(ByteResult);
                }
            }


        }

        #endregion
    }
}
