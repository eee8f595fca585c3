using System;
using System.Drawing;
using System.IO;
using Xunit;
using ZXing;
using Zalbeto.BarCode;

namespace Barcode.Tests
{
    /// <summary>
    /// Zalbeto.BarCode: Code 39 bitmaps, and Zebra labels sent through the LPT.dll and fnthex32.dll stand-ins (stubs/).
    /// </summary>
    public class ZalbetoTests
    {
        [Fact]
        public void BitmapsCarryCode39ThatReadsBack()
        {
            BarCodetoBmp drawer = new BarCodetoBmp();
            using (Bitmap bitmap = drawer.CreateBarCode("ZALBETO-39", 600, 80, false))
            {
                Assert.Equal("ZALBETO-39", Render.Text(bitmap, BarcodeFormat.CODE_39));
            }
            using (Bitmap bitmap = new Bitmap(400, 60))
            {
                // Draws into the existing bitmap in place. The space in "AB 12" is a legal Code 39
                // character.
                drawer.ImportBarCode(bitmap, "AB 12", false);
                Assert.Equal("AB 12", Render.Text(bitmap, BarcodeFormat.CODE_39));
            }
            // A lower-case letter raises a plain Exception whose message names the first illegal
            // character. The message is compared exactly.
            Exception e = Assert.Throws<Exception>(() => drawer.CreateBarCode("ab", 200, 60, false));
            Assert.Equal("条形码中存在非法字符(a)", e.Message);
        }

        [Fact]
        public void ZebraPageIsSentToThePort()
        {
            // A temporary file takes the place of the printer port, so the output can be read
            // back.
            string port = Path.GetTempFileName();
            BarCodeByZebra zebra = new BarCodeByZebra();
            zebra.NewPage();
            zebra.PageBegin();
            zebra.DefineVar("NAME", "条码", 16);
            zebra.PrintVar("NAME", 10, 20);
            zebra.PrintText("Hello", 10, 50);
            zebra.PrintBar("123", 10, 80, 40, true);
            zebra.PrintBar("456", 10, 140, 40, false);
            zebra.PageEnd(port);

            string zpl = File.ReadAllText(port);
            File.Delete(port);
            // The regex fixes only the head of the graphic upload. The rest must be exactly 104
            // hex digits.
            Assert.Matches("^~EG\\^XA~DGNAME,00064,004,FFFFFFFF8001800180018001[0-9A-F]{104}\n\\^FO", zpl);
            // The last argument of PrintBar selects the bar ratio: true gives ^BY2,1:1 and false
            // gives ^BY3,2:1.
            Assert.EndsWith("\n^FO10,20^XGNAME,1,1^FS^FO10,50^CFA,9,5^FDHello^FS^FO10,80^B3N,N,40,Y^BY2,1:1,^FD123^FS^FO10,140^B3N,N,40,Y^BY3,2:1,^FD456^FS^PQ1^XZ", zpl);

            // A port that can't be opened raises a plain Exception with this fixed message.
            Exception e = Assert.Throws<Exception>(() => zebra.PageEnd("/nonexistent/port"));
            Assert.Equal("可能打印机尚未连接或连接错误", e.Message);
        }
    }
}
