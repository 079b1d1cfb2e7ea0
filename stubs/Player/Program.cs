// Stand-in for the Unity player: loads the scene, runs the loop, takes the hand's commands from standard input.
using System;
using System.Text;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds and starts the scene, prints what shows, then runs one hand command a line from standard input
    /// and prints what changed; `quit`, the end of input or Application.Quit() ends it.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            bool echo = Console.IsInputRedirected;
            var hand = Hand.StartScene();
            Print(hand.Summary());
            string line;
            while (!hand.Quit && !PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                if (echo)
                {
                    Console.WriteLine("> " + line);
                }
                Print(hand.Run(line));
            }
            if (PlayerLoop.QuitRequested)
            {
                Console.WriteLine("application quit");
            }
            return 0;
        }

        private static void Print(string text)
        {
            if (text.Length > 0)
            {
                Console.WriteLine(text);
            }
        }
    }
}
