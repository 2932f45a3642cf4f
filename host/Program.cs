using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("host: the start scene is not built yet");
        return 0;
    }
}
