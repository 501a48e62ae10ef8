using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;

namespace DuplexService
{
    /// <summary>
    /// Start program: builds the host through the factory, as a web server does.
    /// </summary>
    public static class Program
    {
        public static ServiceHostBase Start(Uri address)
        {
            ServiceHostBase host = new PollingDuplexServiceHostFactory().CreateServiceHost(typeof(StockService).FullName, new Uri[] { address });
            host.Open();
            // Mono's mex endpoint answers only from this exporter, which it never fills.
            MetadataExporter exporter = host.Description.Behaviors.Find<ServiceMetadataBehavior>().MetadataExporter;
            foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
            {
                exporter.ExportEndpoint(endpoint);
            }
            return host;
        }

        public static void Main(string[] args)
        {
            Console.WriteLine(Start(new Uri(args[0])).BaseAddresses[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
