using System;
using System.ServiceModel;
using System.Threading;

namespace SchoolServiceHost
{
    /// <summary>
    /// Hosts SchoolService at the address its App.config gives, until the process is stopped.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            var host = new ServiceHost(typeof(SchoolService.SchoolService));
            host.Open();
            foreach (var endpoint in host.Description.Endpoints)
            {
                Console.WriteLine("SchoolService listening at " + endpoint.Address);
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
