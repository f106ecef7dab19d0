// Stand-in for the host program: its command line.
using System;
using System.IO;

namespace BelveNex.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = PluginHost.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelveNex.Plugins.SystemPlugin.dll"));
            if (args.Length == 1 && args[0] == "catalog")
                host.Catalog(Console.Out);
            else if (args.Length == 2 && args[0] == "describe")
                host.DescribeFile(args[1], Console.Out);
            else
            {
                Console.Error.WriteLine("usage: BelveNex.Host.exe catalog | describe FILE");
                return 2;
            }
            return 0;
        }
    }
}
