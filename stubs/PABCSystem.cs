// Stand-in for the PABCSystem runtime unit, which no package registry serves: only the members
// the game calls, written from its callers.
using System;
using System.IO;
using System.Text;

namespace PABCSystem
{
    public static class PABCSystem
    {
        /// <summary>
        /// Writes the arguments side by side, then ends the line.
        /// </summary>
        public static void Writeln(params object[] args)
        {
            Console.WriteLine(string.Concat(args));
        }

        /// <summary>
        /// Ends the program at once.
        /// </summary>
        public static void Halt()
        {
            Environment.Exit(0);
        }

        public static int Round(double x)
        {
            return (int)Math.Round(x);
        }

        public static double Sqrt(double x)
        {
            return Math.Sqrt(x);
        }

        public static string ReadAllText(string path, Encoding encoding)
        {
            return File.ReadAllText(path, encoding);
        }

        public static void WriteAllText(string path, string text, Encoding encoding)
        {
            File.WriteAllText(path, text, encoding);
        }
    }
}
