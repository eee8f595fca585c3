/*
 * Translates the library's ImageType values into System.Drawing ImageFormat instances. Because of
 * the private constructor and the abstract modifier, only the static ToImageFormat can be used.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

abstract class ImageFormatMapper
{
    private ImageFormatMapper()
    {
    }

    public static ImageFormat ToImageFormat(Jalmetix.Barcode.ImageType imageType)
    {
        switch (imageType)
        {
            case Jalmetix.Barcode.ImageType.Bmp: return ImageFormat.Bmp;
            case Jalmetix.Barcode.ImageType.Emf: return ImageFormat.Emf;
            case Jalmetix.Barcode.ImageType.Exif: return ImageFormat.Exif;
            case Jalmetix.Barcode.ImageType.Gif: return ImageFormat.Gif;
            case Jalmetix.Barcode.ImageType.Icon: return ImageFormat.Icon;
            case Jalmetix.Barcode.ImageType.Jpeg: return ImageFormat.Jpeg;
            case Jalmetix.Barcode.ImageType.MemoryBmp: return ImageFormat.MemoryBmp;
            case Jalmetix.Barcode.ImageType.Png: return ImageFormat.Png;
            case Jalmetix.Barcode.ImageType.Tiff: return ImageFormat.Tiff;
            case Jalmetix.Barcode.ImageType.Wmf: return ImageFormat.Wmf;
            // Any value with no matching case, such as an undefined integer cast to ImageType,
            // throws a plain Exception instead of falling back to a default format.
            default: throw new Exception("Unexpected image type");
        }
    }
}
