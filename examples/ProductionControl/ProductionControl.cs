/*
 * Sends one production command, named by the only argument, through MelneTraProductionClient and
 * prints the state it reports afterwards; the exit code is 0 after a command and 1 after the usage
 * text.
 */
using System;

namespace MelneTra.Examples
{
    /// <summary>
    /// Example: drives the production module through MelneTraProductionClient.
    /// </summary>
    class ProductionControl
    {
        static int Main(string[] args)
        {
            using (MelneTraProductionClient client = new MelneTraProductionClient())
            {
                // Any argument count but one becomes the empty string and falls to the usage
                // branch, so two arguments print usage and return 1.
                switch (args.Length == 1 ? args[0] : "")
                {
                    case "start": client.Start(); break;
                    case "stop": client.Stop(); break;
                    case "pause": client.Pause(); break;
                    case "resume": client.Resume(); break;
                    case "state": break;
                    default:
                        Console.WriteLine("Usage: ProductionControl start|stop|pause|resume|state");
                        return 1;
                }
                // Each recognised word, "state" included, ends here.
                Console.WriteLine(client.PState());
            }
            return 0;
        }
    }
}
