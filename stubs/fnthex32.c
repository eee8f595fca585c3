/*
 * Stand-in for fnthex32.dll, the Windows library that turns text in a font into a ZPL graphic for
 * Zalbeto.BarCode.BarCodeByZebra. It has no font: each character of the text becomes an outlined
 * square of height x height dots, and the whole is written to hexbuf as a ZPL download-graphic
 * command "~DG<name>,<total bytes>,<bytes per row>,<hex rows>". Returns the length written.
 * Build: gcc -shared -fPIC -o libfnthex32.so fnthex32.c (Mono loads it for "fnthex32.dll").
 */
#include <stdio.h>

int GETFONTHEX(const char *chnstr, const char *fontname, const char *chnname, int orient,
               int height, int width, int bold, int italic, unsigned char *hexbuf)
{
    int characters = 0;
    for (const unsigned char *c = (const unsigned char *)chnstr; *c; c++)
        if ((*c & 0xC0) != 0x80) /* count UTF-8 characters, not bytes */
            characters++;

    int dots = characters * height;
    int rowBytes = (dots + 7) / 8;
    char *out = (char *)hexbuf;
    out += sprintf(out, "~DG%s,%05d,%03d,", chnname, rowBytes * height, rowBytes);
    for (int y = 0; y < height; y++)
    {
        for (int b = 0; b < rowBytes; b++)
        {
            int value = 0;
            for (int bit = 0; bit < 8; bit++)
            {
                int x = b * 8 + bit;
                int cell = x % height;
                int ink = x < dots && (y == 0 || y == height - 1 || cell == 0 || cell == height - 1);
                value = value << 1 | ink;
            }
            out += sprintf(out, "%02X", value);
        }
    }
    return (int)(out - (char *)hexbuf);
}
