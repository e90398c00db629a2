using System;
using System.IO;
using System.Text;
using EncrtiptionLibrary;

// Issues a licence file for a company's client, then reads it back.
if (args.Length < 4)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- FILE COMPANY CLIENT CONTRACT");
    return 1;
}
string file = args[0], company = args[1], client = args[2], contract = args[3];
string licenceType = "STANDARD";

string serial = StringSequence.GenerateStringID(StringSequenceSize.LICENSE_KGN_STR_128);
string typeHash = StringSequence.HASHString(licenceType);
string keyGenerator = StringSequence.GenerateKeyID(StringSequenceSize.KEY_ID_512);
string productKey = LicenceEncryptLib.KeyGen(ref keyGenerator, company, DateTime.Today, typeHash);
string licenceKey = keyGenerator; // KeyGen has replaced it with the product key's SHA-256 hash

// Content lines in the order MetaTXT.LicenceByteData reads them.
string[] content = { client, serial, licenceType, "Security", company, licenceKey, productKey, client, contract, company + typeHash };
File.WriteAllText(file, MetaTXT.LicenceByteData(Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, content))));

string[] fields = LicenseDecryptLib.LicenseReader(file);
string[] labels = { "Company", "Serial", "Client", "Contract", "Licence key", "Product key", "Company code and date" };
for (int i = 0; i < labels.Length; i++)
    Console.WriteLine(labels[i] + ": " + fields[i]);
return 0;
