/*
 * Callback contract the service uses to push one-way price strings to clients.
 */
using System.ServiceModel;

namespace DuplexService
{
    [ServiceContract]
    public interface IDuplexClient
    {
        [OperationContract(IsOneWay = true)]
        void PushPrices(string p);
    }
}
