/*
 * Checks that the code generated for order id 42, read back by ZXing's reader, holds a tilde
 * followed by the id zero-padded to eleven digits.
 */
using SpecialOrders_Calnetec.Classes;
using Xunit;
using ZXing;

namespace SpecialOrders_Calnetec.Tests
{
    public class BarcodeTests
    {
        [Fact]
        public void CollectionSheetQrCodeHoldsTildeAndPaddedOrderId()
        {
            using (var bitmap = BarcodeCreator.GenerateBarcode("42"))
            {
                var result = new BarcodeReader().Decode(bitmap);
                Assert.Equal("~00000000042", result.Text);
            }
        }
    }
}
