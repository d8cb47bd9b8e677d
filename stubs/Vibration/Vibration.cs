// Stand-in for the Vibration plugin (global namespace): there is no phone, so it only says what would happen.
using System;

public static class Vibration
{
    public static void Vibrate(long milliseconds) => Console.WriteLine($"[vibration] the phone would vibrate for {milliseconds} ms");
}
