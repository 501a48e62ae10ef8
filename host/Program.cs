using System;
using System.ServiceModel;
using System.Threading;

namespace DuplexService
{
    /// <summary>
    /// Start program: does the web server's part, building the host through the factory.
    /// </summary>
    public static class Program
    {
        public static ServiceHostBase Start(Uri address)
        {
            ServiceHostBase host = new PollingDuplexServiceHostFactory().CreateServiceHost(typeof(StockService).FullName, new Uri[] { address });
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            Console.WriteLine(Start(new Uri(args[0])).BaseAddresses[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
