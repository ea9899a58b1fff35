/* Part of the stand-in game: its native twin, built as the game's executable name without ".exe".
   Under Mono every managed program is named after Mono, so the launcher's splash screen, which
   looks for the game's process by name, finds this one. The managed stand-in runs it and waits;
   it stands for the game loading, and has no window. */
#include <unistd.h>

int main(void)
{
    sleep(5);
    return 0;
}
