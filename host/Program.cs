// The start: does the engine's part of hosting the game's scripts (see README).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("host: the start is not written yet");
        return 0;
    }
}
