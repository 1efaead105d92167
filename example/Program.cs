// dotnet run --project example -- <GProcurement method> <DocNo> [UserId] [TransType] [Factor] [Table]
using System;
using GearsProcurement;
using GearsParameter = GearsLibrary.Gears.GearsParameter;

namespace Example
{
    class Program
    {
        static void Main(string[] args)
        {
            GearsParameter gp = new GearsParameter();
            // The document number is required, along with the method name in args[0].
            gp._DocNo = args[1];
            gp._UserId = args.Length > 2 ? args[2] : null;
            gp._TransType = args.Length > 3 ? args[3] : null;
            // Omitted optional arguments become null, or 0 for Factor, which must parse as an
            // integer.
            gp._Factor = args.Length > 4 ? int.Parse(args[4]) : 0;
            gp._Table = args.Length > 5 ? args[5] : null;
            // GEARS_CONNECTION, when set, replaces the local default connection string.
            gp._Connection = Environment.GetEnvironmentVariable("GEARS_CONNECTION")
                ?? "Host=localhost;Username=postgres;Password=postgres;Database=gears";

            // args[0] must name one public static method that takes a single GearsParameter and
            // returns a string.
            string cMsg = (string)typeof(GProcurement).GetMethod(args[0]).Invoke(null, new object[] { gp });
            // A null or empty result is reported as success.
            Console.WriteLine(string.IsNullOrEmpty(cMsg) ? "OK" : cMsg.TrimEnd());
        }
    }
}
