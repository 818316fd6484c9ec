/* Stand-in for Windows' user32.dll on Linux: keybd_event hands each key event to the
   keyboard of the Unity stand-in, which registers itself through user32_set_handler. */
static void (*handler)(unsigned char vk, int flags);

void user32_set_handler(void (*h)(unsigned char, int))
{
    handler = h;
}

void keybd_event(unsigned char vk, unsigned char scan, int flags, int extra)
{
    if (handler) handler(vk, flags);
}
