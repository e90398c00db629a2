/*
 * Tests for the licence library using xUnit. Content builds licence lines the way a caller does,
 * and Licence turns them into text with MetaTXT.LicenceByteData. The tests then check that text
 * line by line against the StringSequence.Data fragments, decrypt the embedded fields, and read
 * the fields back with LicenseDecryptLib.LicenseReader. Other tests cover the Rijndael and
 * TripleDES round trips, the random generators, hex conversion and SHA-256 hashing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using EncrtiptionLibrary;
using Xunit;

public class LicenceTests
{
    /// <summary>
    /// Company is both a licence field and the pass phrase for the last licence line, and it forms
    /// part of KeyGen's pass phrase together with the type hash.
    /// </summary>
    const string Company = "ACME000001";
    static readonly string[] DATA = StringSequence.Data;

    // Content lines in the order MetaTXT.LicenceByteData reads them, made as a caller makes them.
    static string[] Content(out string productKeyPlain)
    {
        string serial = StringSequence.GenerateStringID(StringSequenceSize.LICENSE_KGN_STR_128);
        string typeHash = StringSequence.HASHString("STANDARD");
        string keyGenerator = StringSequence.GenerateKeyID(StringSequenceSize.KEY_ID_512);
        // A fixed date makes productKeyPlain predictable; it is Company followed by
        // date.ToString() in the current culture.
        DateTime date = new DateTime(2026, 12, 13);
        productKeyPlain = Company + date.ToString();
        string productKey = LicenceEncryptLib.KeyGen(ref keyGenerator, Company, date, typeHash);
        return new[] { "CL-7", serial, "STANDARD", "Security", Company, keyGenerator, productKey,
                       "Client Ltd", "CN-42", Company + typeHash };
    }

    /// <summary>
    /// Lines are joined with Environment.NewLine and passed as UTF-8 bytes, the same way Program.cs
    /// writes them.
    /// </summary>
    static string Licence(string[] content) =>
        MetaTXT.LicenceByteData(Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, content)));

    [Fact]
    public void Rijndael_RoundTrips_AndRefusesWrongPassPhrase()
    {
        string cipher = LicenceEncryptLib.Encrypt("licence text", "pass phrase");
        Assert.NotEqual("licence text", cipher);
        Assert.Equal("licence text", LicenceEncryptLib.Decrypt(cipher, "pass phrase"));
        Assert.ThrowsAny<CryptographicException>(() => LicenceEncryptLib.Decrypt(cipher, "other phrase"));
    }

    [Fact]
    public void KeyGen_EncryptsGeneratorCompanyAndDate_AndHashesIt()
    {
        string generator = "GEN";
        DateTime date = new DateTime(2026, 1, 2);
        string key = LicenceEncryptLib.KeyGen(ref generator, Company, date, "hash");
        // The plaintext is "GEN", a newline, then Company and the date text; the pass phrase is
        // Company + "hash".
        Assert.Equal("GEN" + Environment.NewLine + Company + date.ToString(), LicenceEncryptLib.Decrypt(key, Company + "hash"));
        Assert.Equal(StringSequence.HASHString(key), generator);
    }

    [Fact]
    public void LicenceByteData_WritesTheSeventeenLineFormat()
    {
        string[] c = Content(out _);
        string[] lines = Licence(c).Split(Environment.NewLine);
        // Seventeen lines, each ending in a newline, split into 18 pieces with an empty last
        // piece.
        Assert.Equal(18, lines.Length);
        Assert.Equal("", lines[17]);
        Assert.Equal(DATA[0], lines[0]);
        Assert.Equal(DATA[1], lines[1]);
        Assert.Equal(DATA[2] + c[3] + DATA[3] + c[4] + DATA[4] + c[2] + DATA[5], lines[2]);
        Assert.Equal(Company, LicenceEncryptLib.Decrypt(lines[3], DATA[0]));
        Assert.Equal(DATA[8] + c[0] + DATA[4] + c[1] + DATA[9], lines[5]);
        Assert.Equal(c[1], LicenceEncryptLib.Decrypt(lines[6], DATA[0]));
        Assert.StartsWith(DATA[18] + c[7] + DATA[12], lines[13]);
        // The last line holds hex text; StringHexToDec turns it back into cipher text before it is
        // decrypted with Company.
        Assert.Equal(c[9], LicenceEncryptLib.Decrypt(StringSequence.StringHexToDec(lines[16]), Company));
    }

    [Fact]
    public void LicenseReader_ReadsTheFieldsBack_AndNeedsTheFile()
    {
        string[] c = Content(out string productKeyPlain);
        string file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file, Licence(c));
            string[] fields = LicenseDecryptLib.LicenseReader(file);
            // The eighth field is expected to be empty; the seventh is the product key decrypted
            // back to company plus date.
            Assert.Equal(new[] { Company, c[1], c[7], c[8], c[5], c[6], productKeyPlain, "" }, fields);
        }
        finally { File.Delete(file); }
        // The file has already been deleted in finally, so the reader must throw instead of
        // returning fields.
        Assert.Throws<FileNotFoundException>(() => LicenseDecryptLib.LicenseReader(file));
    }

    [Fact]
    public void Generators_GiveTheAskedLengthFromTheirCharset()
    {
        Assert.Matches("^[0-9]{10}$", StringSequence.GenerateLongID(StringSequenceSize.COMPANY_CDE_STR_10));
        Assert.Matches("^[0-9A-Z]{128}$", StringSequence.GenerateStringID(StringSequenceSize.LICENSE_KGN_STR_128));
        string token = StringSequence.GenerateTokenID(StringSequenceSize.TOKEN_ENC_128);
        Assert.Equal(128, token.Length);
        // Token characters are printable non-space ASCII with no upper-case letters.
        Assert.All(token, ch => Assert.True(ch > ' ' && ch <= '~' && !char.IsUpper(ch)));
        string key = StringSequence.GenerateKeyID(StringSequenceSize.KEY_ID_512);
        Assert.Equal(512, key.Length);
        Assert.All(key, ch => Assert.InRange(ch, '!', '~'));
        string hex = StringSequence.GenerateHexaStringID(StringSequenceSize.COMPANY_CDE_STR_10);
        // Each character becomes two hex digits, so 10 characters give 20 digits, and decoding
        // them gives the 10 characters back.
        Assert.Matches("^[0-9A-F]{20}$", hex);
        Assert.Matches("^[0-9A-Z]{10}$", StringSequence.StringHexToDec(hex));
    }

    [Fact]
    public void Rand128To256_GivesALengthFrom128To255()
    {
        // The upper bound is 255, so a length of 256 is never produced.
        Assert.InRange(StringSequence.GenerateStringID(StringSequenceSize.RAND_128_256).Length, 128, 255);
    }

    [Fact]
    public void Hex_ConvertsBothWays_WithOrWithoutDashes()
    {
        Assert.Equal("4B6579", StringSequence.StringDecToHex("Key"));
        Assert.Equal("Key", StringSequence.StringHexToDec("4B6579"));
        // Dashes such as those in BitConverter output are skipped when the hex is parsed.
        Assert.Equal(new byte[] { 0x4B, 0x65, 0x79 }, StringSequence.BytesFormHexText("4B-65-79"));
    }

    [Fact]
    public void Sha256_MatchesTheKnownDigest()
    {
        // This is the standard SHA-256 test vector for "abc", written as lower-case hex.
        const string abc = "ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad";
        Assert.Equal(abc, StringSequence.HASHString("abc"));
        Assert.Equal(abc, StringSequence.HASHString(Encoding.UTF8.GetBytes("abc")));
        Assert.Equal(abc, Convert.ToHexStringLower(StringSequence.HASHByte("abc")));
    }

    [Fact]
    public void TripleDes_RoundTrips()
    {
        string cipher = StringSequence.Encrypt("licence text", "key");
        Assert.NotEqual("licence text", cipher);
        Assert.Equal("licence text", StringSequence.Decrypt(cipher, null, "key"));
    }
}
