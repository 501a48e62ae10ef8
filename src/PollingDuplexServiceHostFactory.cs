/*
 * Lets a hosting environment build the service host, ignoring the constructor string and passing
 * on only the base addresses.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace DuplexService
{
    public class PollingDuplexServiceHostFactory : ServiceHostFactoryBase
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            return new PollingDuplexSimplexServiceHost(baseAddresses);
        }
    }
}
