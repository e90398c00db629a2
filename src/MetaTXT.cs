using System;
using System.Text;
using System.Text.RegularExpressions;

namespace EncrtiptionLibrary
{
    /// <summary>
    ///Class for converting product license to a txt formart with all the layers of encrypion
    ///Base on given format/pattern on StringSequence 
    /// </summary>
    public class MetaTXT
    {        

        static string[] DATA = StringSequence.Data;

        public static string LicenceByteData(byte[] license)
        {
            // Indices 0 to 9 are all read, so input with fewer than ten lines throws
            // IndexOutOfRangeException.
            string[] licenseContent = Regex.Split(Encoding.UTF8.GetString(license), Environment.NewLine);
            StringBuilder licenceFileFormat = new StringBuilder();

           

            //write licence file
            licenceFileFormat.AppendLine(DATA[0]);       
            licenceFileFormat.AppendLine(DATA[1]);
            licenceFileFormat.AppendLine(DATA[2] +
                                            licenseContent[3] + DATA[3] +
                                            licenseContent[4] + DATA[4] +
                                            licenseContent[2] + DATA[5]);
            licenceFileFormat.AppendLine(LicenceEncryptLib.Encrypt(licenseContent[4], DATA[0]));
            licenceFileFormat.AppendLine(DATA[6] + licenseContent[5] + DATA[7]);
            licenceFileFormat.AppendLine(DATA[8] +
                                            licenseContent[0] + DATA[4] +
                                            licenseContent[1] + DATA[9]);
            licenceFileFormat.AppendLine(LicenceEncryptLib.Encrypt(licenseContent[1], DATA[0]));

            licenceFileFormat.AppendLine(DATA[10] + StringSequence.GenerateHexaStringID(StringSequenceSize.LICENSE_KGN_STR_128));
            licenceFileFormat.AppendLine(StringSequence.GenerateHexaStringID(StringSequenceSize.LICENSE_KGN_STR_128) +
                                    DATA[11] + StringSequence.StringDecToHex(LicenceEncryptLib.Encrypt(licenseContent[5], licenseContent[1]))+
                                    DATA[11] + StringSequence.StringDecToHex(LicenceEncryptLib.Encrypt(licenseContent[6], licenseContent[1]))+
                                    DATA[11] + StringSequence.GenerateHexaStringID(StringSequenceSize.LICENSE_KGN_STR_128)
                                    );
            licenceFileFormat.AppendLine(StringSequence.GenerateHexaStringID(StringSequenceSize.LICENSE_KGN_STR_128) +
                                    DATA[13] + StringSequence.StringDecToHex(LicenceEncryptLib.Encrypt(licenseContent[7], licenseContent[4])) +
                                    DATA[13] + StringSequence.StringDecToHex(StringSequence.GenerateTokenID(StringSequenceSize.LICENSE_KGN_STR_128)) + 
                                    DATA[14] + StringSequence.StringDecToHex(LicenceEncryptLib.Encrypt(licenseContent[8], licenseContent[4]))
                                    );
            licenceFileFormat.AppendLine(DATA[15] + StringSequence.GenerateKeyID(StringSequenceSize.KEY_ID_1024));                        
            licenceFileFormat.AppendLine(DATA[16] + StringSequence.GenerateKeyID(StringSequenceSize.RAND_128_256));
            licenceFileFormat.AppendLine(DATA[17] + StringSequence.GenerateHexaStringID(StringSequenceSize.RAND_128_256));
            licenceFileFormat.AppendLine(DATA[18] + licenseContent[7]+
                                        DATA[12] + StringSequence.GenerateKeyID(StringSequenceSize.RAND_128_256));
            licenceFileFormat.AppendLine(DATA[19] + licenseContent[8] +
                            DATA[12] + StringSequence.GenerateKeyID(StringSequenceSize.RAND_128_256));
            licenceFileFormat.AppendLine(DATA[19] + licenseContent[8] + 
                                        DATA[12] + StringSequence.GenerateKeyID(StringSequenceSize.RAND_128_256));
            licenceFileFormat.AppendLine(StringSequence.StringDecToHex(LicenceEncryptLib.Encrypt(licenseContent[9], licenseContent[4])));
            return licenceFileFormat.ToString();            
        }
    }
}
