/*
 * Hosts StockService with a polling duplex endpoint at the base address, plus a metadata exchange
 * endpoint under mex.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace DuplexService
{
    internal class PollingDuplexSimplexServiceHost : ServiceHost
    {
        public PollingDuplexSimplexServiceHost(params Uri[] addresses)
        {
            base.InitializeDescription(typeof(StockService), new UriSchemeKeyedCollection(addresses));
            base.Description.Behaviors.Add(new ServiceMetadataBehavior());
        }

        protected override void InitializeRuntime()
        {
            // Binding elements go top to bottom: polling duplex, then binary encoding, with the
            // HTTP transport last, as a custom binding requires.
            base.AddServiceEndpoint(typeof(IDuplexService), new CustomBinding(new BindingElement[] {
                new PollingDuplexBindingElement (),
                new BinaryMessageEncodingBindingElement (),
                new HttpTransportBindingElement()
            }), "");
            base.AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexHttpBinding(), "mex");
            // The endpoints are added first, so the base runtime is built with them.
            base.InitializeRuntime();
        }
    }
}
