using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Web.UI.Design;
using Jalmetix.Barcode;
using Xunit;
using ZXing;

namespace Barcode.Tests
{
    /// <summary>
    /// The example site served as examples/Web/serve.sh serves it (nginx and fastcgi-mono-server4), with a second
    /// application whose Web.config registers the other version's handler.
    /// </summary>
    public sealed class WebSite : IDisposable
    {
        public readonly string Site;
        public readonly string TraceFile;
        readonly Process fastCgi;

        public WebSite()
        {
            // Five levels up from the test output folder reaches the repository root.
            Site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../examples/Web"));
            // The second application is written to the temp folder.
            string other = Path.Combine(Path.GetTempPath(), "barcode-limilabs-site");
            TraceFile = Path.Combine(other, "trace.log");
            // Cleared so the final assertion sees only this run's errors.
            File.Delete(TraceFile);
            foreach (string bin in new[] { Path.Combine(Site, "bin"), Path.Combine(other, "bin") })
            {
                Directory.CreateDirectory(bin);
                // Both bin folders get the tested assembly as Barcode.dll, the assembly name the
                // Web.config handler type names.
                File.Copy(typeof(BaseBarcode).Assembly.Location, Path.Combine(bin, "Barcode.dll"), true);
            }
            File.WriteAllText(Path.Combine(other, "Web.config"),
                "<configuration><system.diagnostics><trace autoflush=\"true\"><listeners>" +
                "<add name=\"file\" type=\"System.Diagnostics.TextWriterTraceListener\" initializeData=\"" + TraceFile + "\" />" +
                "</listeners></trace></system.diagnostics><system.web><httpHandlers>" +
                "<add verb=\"GET\" path=\"Barcode.axd\" type=\"Limilabs.Web.BarcodeHttpHandler, Barcode\" />" +
                "</httpHandlers></system.web></configuration>");

            fastCgi = Process.Start("fastcgi-mono-server4", "/applications=/:" + Site + ",/limilabs:" + other + " /socket=tcp:127.0.0.1:9000");
            Process.Start("nginx", "-p " + Site + "/ -c nginx.conf");
            // Polls once a second. After the 61st failure the WebException escapes and the fixture
            // fails.
            for (int i = 0; ; i++)
            {
                try
                {
                    Get("Default.aspx");
                    break;
                }
                catch (WebException) when (i < 60)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        public byte[] Get(string path)
        {
            using (WebClient client = new WebClient())
            {
                return client.DownloadData("http://127.0.0.1:8080/" + path);
            }
        }

        public void Dispose()
        {
            // Stops nginx with the same prefix and config used to start it.
            Process.Start("nginx", "-p " + Site + "/ -c nginx.conf -s stop").WaitForExit();
            fastCgi.Kill();
        }
    }

    public class WebTests : IClassFixture<WebSite>
    {
        readonly WebSite site;

        public WebTests(WebSite site)
        {
            this.site = site;
        }

        Bitmap Image(string path)
        {
            byte[] png = site.Get(path);
            // Every response, even for a bad number, must be a PNG.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new[] { png[0], png[1], png[2], png[3] });
            return new Bitmap(new MemoryStream(png));
        }

        [Fact]
        public void PageShowsTheControlAsAnImageThatTheHandlerDraws()
        {
            string page = System.Text.Encoding.UTF8.GetString(site.Get("Default.aspx"));
            Match img = Regex.Match(page, "<img id=\"barcode\"[^>]* src=\"([^\"]*)\"");
            Assert.True(img.Success, page);
            // The number appears only in the image URL, not as an attribute.
            Assert.DoesNotContain(" Number=", img.Value);
            string src = WebUtility.HtmlDecode(img.Groups[1].Value);
            Assert.StartsWith("Barcode.axd?number=590123412345&symbology=EAN13&", src);
            Assert.Contains("&height=120&imageType=Png&", src);

            using (Bitmap bitmap = Image(src))
            {
                Assert.Equal(120, bitmap.Height);
                Assert.Equal("5901234123457", Render.Text(bitmap, BarcodeFormat.EAN_13));
            }
            // An invalid number still yields an image, 120 px wide, with no readable barcode.
            using (Bitmap bitmap = Image(src.Replace("number=590123412345", "number=59012341234A")))
            {
                Assert.Equal(120, bitmap.Width);
                Assert.Null(Render.Read(bitmap, BarcodeFormat.EAN_13));
            }
        }

        [Fact]
        public void OtherVersionsHandlerAnswersItsOwnQueryNamesAndLogsErrors()
        {
            // This handler uses its own query names. The 90° rotation makes the width equal the
            // height of 80.
            using (Bitmap bitmap = Image("limilabs/Barcode.axd?symbology=Code128&text=Hello&type=Png&dpiX=96&dpiY=96&height=80&FontHeight=0.2&rotation=degrees90"))
            {
                Assert.Equal(80, bitmap.Width);
                Assert.Equal("Hello", Render.Text(bitmap, BarcodeFormat.CODE_128));
            }
            using (Bitmap bitmap = Image("limilabs/Barcode.axd?symbology=EAN13&text=abc"))
            {
                Assert.Equal(100, bitmap.Width);
            }
            // A height of 100000 gives a 1000 px wide image.
            using (Bitmap bitmap = Image("limilabs/Barcode.axd?symbology=EAN13&text=abc&height=100000"))
            {
                Assert.Equal(1000, bitmap.Width);
            }
            // The trace listener from Web.config records the error, which for "abc" is reported as
            // a length error.
            Assert.Contains("InvalidLengthException", File.ReadAllText(site.TraceFile));
        }

        /// <summary>
        /// Mono's System.Web.UI.Design.ControlDesigner throws NotImplementedException from its constructor and Initialize,
        /// so the designer is made without them and given its control as Initialize would.
        /// </summary>
        [Fact]
        public void DesignerShowsATemporaryImage()
        {
            Jalmetix.Web.BarcodeControl control = new Jalmetix.Web.BarcodeControl();
            control.Symbology = Symbology.Code39;
            control.Number = "DESIGN";
            DesignerAttribute attribute = (DesignerAttribute)TypeDescriptor.GetAttributes(control)[typeof(DesignerAttribute)];
            // The designer type comes from the control's own DesignerAttribute.
            ControlDesigner designer = (ControlDesigner)FormatterServices.GetUninitializedObject(Type.GetType(attribute.DesignerTypeName, true));
            typeof(System.ComponentModel.Design.ComponentDesigner).GetField("_component", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(designer, control);

            // Design-time HTML is exactly an img tag whose src is a local image file.
            Match img = Regex.Match(designer.GetDesignTimeHtml(), "^<img src='(.*)' />$");
            Assert.True(img.Success);
            using (Bitmap bitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(img.Groups[1].Value))))
            {
                Assert.Equal("DESIGN", Render.Text(bitmap, BarcodeFormat.CODE_39, o => o.AssumeCode39CheckDigit = true));
            }

            // Lower case is invalid in Code 39, and GetDesignTimeHtml throws instead of returning
            // HTML.
            control.Number = "design";
            Assert.Throws<InvalidCharactersException>(() => designer.GetDesignTimeHtml());
        }
    }
}
