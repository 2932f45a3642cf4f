using System;
using System.Globalization;

// The start: boots the game (GameHost.Boot) and runs the frame loop until Application.Quit, or for the frames or
// game seconds given on the command line:  dotnet run --project host -- --frames 600   (or --seconds 10)
public static class Program
{
    public static int Main(string[] args)
    {
        int frames = -1;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--frames")
            {
                frames = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
            else if (args[i] == "--seconds")
            {
                frames = (int)Math.Ceiling(float.Parse(args[i + 1], CultureInfo.InvariantCulture) / GameHost.FrameDelta);
            }
        }
        GameHost.Boot();
        GameHost.Run(frames);
        return 0;
    }
}
