// The example: starts Ultimate Car Racing on the stand-in host and plays a player's actions, one a line, from standard input.
using System;
using System.Text;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Host.Start();
        Host.Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Host.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("can't do that: " + e.Message);
            }
            Host.Print();
        }
    }
}
