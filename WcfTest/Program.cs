using System;
using System.ServiceModel;
using System.Threading;

namespace WcfTest
{
    /// <summary>
    /// Hosts PolicyService on the endpoint that App.config gives, until the process is stopped.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            using (var host = new ServiceHost(typeof(PolicyService)))
            {
                host.Open();
                Console.WriteLine("PolicyService listening at {0}", host.Description.Endpoints[0].Address);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
