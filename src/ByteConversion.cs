/*
 * Static class with one private method that returns null from both its try and its catch, so no
 * PDF bytes are produced.
 */
using System;
using System.Threading.Tasks;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    public static class ByteConversion
    {
        private static Task<byte[]> ConvertHtmlToPdfAsync(string htmlContent)
        {
            try
            {
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error: {ex.Message}");
                return null;
            }
        }
    }
}
