/* Stand-in for Windows' user32.dll, built as libuser32.so: GetKeyboardState answers from the keys
   held on the X display the program runs on ($DISPLAY). Escape, the one key the program reads, is
   reported at its virtual-key index 0x1B with the high bit (0x80) set while it is held. */
#include <string.h>
#include <X11/Xlib.h>
#include <X11/keysym.h>

int GetKeyboardState(unsigned char *keyStates)
{
    static Display *Disp;
    char Keys[32];
    KeyCode Escape;

    if (Disp == NULL && (Disp = XOpenDisplay(NULL)) == NULL)
    {
        return 0;
    }

    XQueryKeymap(Disp, Keys);
    Escape = XKeysymToKeycode(Disp, XK_Escape);

    memset(keyStates, 0, 256);
    if (Keys[Escape / 8] & (1 << (Escape % 8)))
    {
        keyStates[0x1B] = 0x80;
    }

    return 1;
}
