// Stands in for WorkingWithSignatures.Base58Encoding, the Base58 helper of a blog sample that web/Ubl/ubl_xml.cs
// calls (GetPublicKeyFromPrivateKeyEx, GetSignature); no NuGet package served here gives it for net48. Written anew:
// Base58 with the Bitcoin alphabet, each leading zero byte written as '1'. Only Encode, which is what the code calls.
using System.Numerics;
using System.Text;

namespace WorkingWithSignatures
{
    public static class Base58Encoding
    {
        private const string Alphabet = "123456789ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz";

        public static string Encode(byte[] data)
        {
            var value = BigInteger.Zero;
            foreach (byte b in data)
                value = value * 256 + b;

            var result = new StringBuilder();
            while (value > 0)
            {
                int remainder = (int)(value % 58);
                value /= 58;
                result.Insert(0, Alphabet[remainder]);
            }
            for (int i = 0; i < data.Length && data[i] == 0; i++)
                result.Insert(0, '1');
            return result.ToString();
        }
    }
}
