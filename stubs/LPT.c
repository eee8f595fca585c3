/*
 * Stand-in for LPT.dll, the Windows printer-port library that Zalbeto.BarCode.BarCodeByZebra calls.
 * send_code writes the ZPL to the file that the port names (for example "LPT1" or "/tmp/label.zpl")
 * instead of a printer port. Returns 1 when written, 0 when the file can't be written.
 * Build: gcc -shared -fPIC -o libLPT.so LPT.c (Mono loads it for "LPT.dll" from the assembly's folder).
 */
#include <stdio.h>
#include <string.h>

int send_code(const char *port, const char *code)
{
    FILE *file = fopen(port, "wb");
    if (file == NULL)
        return 0;
    size_t length = strlen(code);
    int written = fwrite(code, 1, length, file) == length;
    return fclose(file) == 0 && written;
}
