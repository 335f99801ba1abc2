/*
 * Encodes an order ID as a 300 by 300 pixel QR code bitmap, after padding it with zeros and
 * putting a tilde in front.
 */
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace SpecialOrders_Calnetec.Classes
{
    public static class BarcodeCreator
    {
        public static Bitmap GenerateBarcode(string orderId)
        {
            var barcodeWriter = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions
                {
                    Width = 300,
                    Height = 300
                }
            };

            // Padding never truncates: "42" becomes "00000000042" and the encoded text is
            // "~00000000042", while an ID longer than eleven characters passes through whole.
            string orderIdSize = orderId.PadLeft(11, '0');

            orderId = '~' + orderIdSize;

            return barcodeWriter.Write(orderId);
        }
    }
}
