/*
 * Hosts CourseworkService over HTTP on localhost until Enter is pressed; any failure prints the
 * error and a netsh hint.
 */
using System;
using System.ServiceModel;

namespace Utilities.Courses
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no argument the port is 8881; parsing runs before the try, so its errors are
            // not caught below.
            uint port = args.Length > 0 ? uint.Parse(args[0]) : 8881;
            String uri = String.Format("http://localhost:{0}/", port);
            Uri baseAddress = new Uri(uri);

            try
            {
                // Leaving the using block disposes the host, which shuts the service down after
                // Enter.
                using (ServiceHost serviceHost = new ServiceHost(typeof(CourseworkService), baseAddress))
                {
                    serviceHost.Open();

                    Console.WriteLine("The service is ready at {0}", baseAddress);
                    Console.WriteLine("Press <ENTER> to terminate service.");
                    Console.WriteLine();
                    Console.ReadLine();
                }
            }
            catch (Exception err)
            {
                // The hint uses the same port as the base address.
                String insync = String.Format("netsh http add urlacl url=http://+:{0}/ user=BUILTIN\\Users", port);
                Console.WriteLine("Exception seen: {0}", err.Message);
                Console.WriteLine("Did you remember to netsh?\n\t{0}", insync);
            }
        }
    }
}
