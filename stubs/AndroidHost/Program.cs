// stubs/AndroidHost: the console program: starts the app named by its argument, then runs one
// command a line from standard input and prints the screen after each.
using System;
using System.Linq;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !Host.AppNames.Contains(args[0]))
            {
                Console.Error.WriteLine("usage: AndroidHost " + string.Join("|", Host.AppNames) + " [name=value ...]   (launch extras; then one command a line; help lists them)");
                return 2;
            }

            Host host;
            try
            {
                host = Host.Start(args[0], args.Skip(1).ToArray());
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("! the app did not start: " + (e is System.IO.FileNotFoundException ? e.Message : e.ToString()));
                return 1;
            }

            using (host)
            {
                Console.WriteLine(host.Screen);
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }

                    Console.WriteLine();
                    if (Console.IsInputRedirected)
                    {
                        Console.WriteLine("> " + line.Trim());
                    }

                    try
                    {
                        Console.WriteLine(host.Do(line));
                    }
                    catch (CommandException e)
                    {
                        Console.WriteLine("! " + e.Message);
                        Console.WriteLine(host.Screen);
                    }
                    catch (Exception e)
                    {
                        // An exception of the app on its main thread (Android would end the app).
                        Console.WriteLine("! the app failed: " + e);
                    }
                }
            }

            return 0;
        }
    }
}
