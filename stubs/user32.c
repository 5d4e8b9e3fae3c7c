/* Stand-in for Windows' user32.dll, which these machines lack: SendMessageA alone. A window handle
   here points at the window's procedure, which gets the message and gives the answer. */
#include <stdint.h>

typedef intptr_t (*WndProc)(void *hWnd, unsigned int msg, uintptr_t wParam, intptr_t lParam);

intptr_t SendMessageA(void *hWnd, unsigned int msg, uintptr_t wParam, intptr_t lParam)
{
    return (*(WndProc *)hWnd)(hWnd, msg, wParam, lParam);
}
