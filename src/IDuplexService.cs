/*
 * Service contract that clients call one-way to request prices, with replies arriving through the
 * callback contract.
 */
using System.ServiceModel;

namespace DuplexService
{
    [ServiceContract(Namespace = "Silverlight", 
        CallbackContract = typeof(IDuplexClient))]
    public interface IDuplexService
    {
        [OperationContract(IsOneWay = true)]
        void RequestPrice(string stocksyb);
    }
}
