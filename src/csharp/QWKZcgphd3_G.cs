using System;
using System.Drawing;
using System.Drawing.Imaging;

abstract class ImageFormatMapper
{
    private ImageFormatMapper()
    {
    }

    public static ImageFormat ToImageFormat(Limilabs.Barcode.ImageType imageType)
    {
        switch (imageType)
        {
            case Limilabs.Barcode.ImageType.Bmp: return ImageFormat.Bmp;
            case Limilabs.Barcode.ImageType.Emf: return ImageFormat.Emf;
            case Limilabs.Barcode.ImageType.Exif: return ImageFormat.Exif;
            case Limilabs.Barcode.ImageType.Gif: return ImageFormat.Gif;
            case Limilabs.Barcode.ImageType.Icon: return ImageFormat.Icon;
            case Limilabs.Barcode.ImageType.Jpeg: return ImageFormat.Jpeg;
            case Limilabs.Barcode.ImageType.MemoryBmp: return ImageFormat.MemoryBmp;
            case Limilabs.Barcode.ImageType.Png: return ImageFormat.Png;
            case Limilabs.Barcode.ImageType.Tiff: return ImageFormat.Tiff;
            case Limilabs.Barcode.ImageType.Wmf: return ImageFormat.Wmf;
            default: throw new Exception("Unexpected image type");
        }
    }
}
