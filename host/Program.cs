// The host's part, as Android's MainActivity would do it: start the phone, hand the app its platform initializer, start it, then take the user's commands.
using System;
using Handset;

namespace VelvoMex.Host
{
    static class Program
    {
        static void Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            DeviceServices.Start();
            Console.WriteLine(Phone.Run(() => new App(new DeviceServices()).SendStart()));
            Console.WriteLine("(help lists the commands)");
            string line;
            while (!Phone.Quit && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                Console.WriteLine(Phone.Do(line));
            }
        }
    }
}
