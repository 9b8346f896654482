using System;

namespace example
{
    // `dotnet run --project example`: starts the game on the start menu, then runs the commands
    // read from standard input, one a line, until its end.
    public static class Program
    {
        public static void Main()
        {
            var host = new Host();
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!host.Run(line))
                    {
                        Console.WriteLine("commands: wait <seconds> | open <Page> [Manager] | tap <object> | "
                            + "drag <x1> <y1> <x2> <y2> | swipe <object> <dx> | key escape | look");
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
