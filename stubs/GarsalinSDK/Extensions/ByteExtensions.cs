// Stand-in for the vendor SDK's byte extension helpers.
namespace GarsalinSDK.Extensions
{
    public static class ByteExtensions
    {
        public static string ToHexString(this byte value) => value.ToString("X2");

        public static string ToHexString(this byte[] values) => System.Convert.ToHexString(values);
    }
}
