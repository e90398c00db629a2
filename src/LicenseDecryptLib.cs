/*
 * Reads a licence text file laid out by MetaTXT.LicenceByteData and undoes its encryption layers.
 * The company name and serial are decrypted first with the fixed Data[0] passphrase, and later
 * hex-encoded fields are decrypted with them, so they must be recovered first.
 */
using System;
using System.Text;

namespace EncrtiptionLibrary
{
    ///<summary>
    ///Library for decrypting licence
    ///</summary>
    public class LicenseDecryptLib
    {        
        #region File reader
        public static string[] LicenseReader(string file)
        {
            StringBuilder contentCLean = new StringBuilder();
            string[] dataFile;

            dataFile = System.IO.File.ReadAllLines(file);
            //extract serial
            string decrptedHASHSerial = LicenceEncryptLib.Decrypt(dataFile[6], StringSequence.Data[0]);
            //extract company          
            string decrptedCompanyName = LicenceEncryptLib.Decrypt(dataFile[3], StringSequence.Data[0]);
            contentCLean.AppendLine(decrptedCompanyName);
            contentCLean.AppendLine(decrptedHASHSerial);

            string[] tmp = dataFile[9].Split(new String[] { StringSequence.Data[13] }, StringSplitOptions.None);
            //extract 
            //client ID
            //client name
            contentCLean.AppendLine(LicenceEncryptLib.Decrypt(StringSequence.StringHexToDec(tmp[1]), decrptedCompanyName));
            tmp = tmp[2].Split(new string[] { StringSequence.Data[14] }, StringSplitOptions.None);
            //client contract no,
            contentCLean.AppendLine(LicenceEncryptLib.Decrypt(StringSequence.StringHexToDec(tmp[1]), decrptedCompanyName));

            tmp = dataFile[8].Split(new String[] { StringSequence.Data[11] }, StringSplitOptions.None);
            //extract license key           
            contentCLean.AppendLine(LicenceEncryptLib.Decrypt(StringSequence.StringHexToDec(tmp[1]), decrptedHASHSerial));
            //extract productKey            
            contentCLean.AppendLine(LicenceEncryptLib.Decrypt(StringSequence.StringHexToDec(tmp[2]), decrptedHASHSerial));

            string productKeyPassPhrase = LicenceEncryptLib.Decrypt(StringSequence.StringHexToDec(dataFile[16]), decrptedCompanyName);
            string productKey = LicenceEncryptLib.Decrypt(StringSequence.StringHexToDec(tmp[2]), decrptedHASHSerial);
            string[] t = LicenceEncryptLib.Decrypt(productKey, productKeyPassPhrase).Split(new string[] { Environment.NewLine },
                StringSplitOptions.None);
            contentCLean.AppendLine(t[1]);
            // Each AppendLine ends with Environment.NewLine, so the split yields seven values plus
            // a trailing empty string.
            dataFile = contentCLean.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            return dataFile;
        }
        #endregion
    }
}
