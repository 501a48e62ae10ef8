/*
 * Tests the stock service end to end against one shared host. Each test opens a duplex channel
 * whose callback object queues every pushed string, then waits on that queue with timeouts. The
 * last test reads the host's metadata from the mex endpoint instead.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using DuplexService;
using Xunit;

public class StockServiceTests
{
    private static readonly Uri Address = new Uri("http://localhost:18080/StockService.svc");
    /// <summary>
    /// The host starts once, when the class is first used, so all tests share one open host at this
    /// fixed port.
    /// </summary>
    private static readonly ServiceHostBase Host = Program.Start(Address);

    private class Client : IDuplexClient
    {
        public readonly BlockingCollection<string> Pushed = new BlockingCollection<string>();
        public IDuplexService Channel;

        public void PushPrices(string p)
        {
            Pushed.Add(p);
        }
    }

    private static Client Request(string symbol)
    {
        Client client = new Client();
        // Mirrors the server's polling duplex stack, with the duplex element placed over binary
        // encoding and HTTP.
        CustomBinding binding = new CustomBinding(new PollingDuplexBindingElement(), new BinaryMessageEncodingBindingElement(), new HttpTransportBindingElement());
        (client.Channel = new DuplexChannelFactory<IDuplexService>(client, binding, new EndpointAddress(Address)).CreateChannel()).RequestPrice(symbol);
        return client;
    }

    [Fact]
    public void KnownSymbolStreamsPrices()
    {
        Client client = Request("Google");
        for (int i = 0; i < 2; i++)
        {
            string price;
            Assert.True(client.Pushed.TryTake(out price, 5000));
            Assert.InRange(int.Parse(price), 201, 204);
        }
        // A client gone must leave the host serving others.
        ((ICommunicationObject)Request("Yahoo").Channel).Abort();
        // Gives the host three seconds to react to the aborted channel before a new client's push
        // is awaited.
        Thread.Sleep(3000);
        Assert.True(Request("Microsoft").Pushed.TryTake(out string next, 5000));
    }

    [Fact]
    public void UnknownSymbolIsRefusedOnce()
    {
        Client client = Request("Apple");
        string message;
        Assert.True(client.Pushed.TryTake(out message, 5000));
        Assert.Equal("Invalid Stock Request", message);
        // Any second message within 1.5 s would mean the refusal repeats like a price stream.
        Assert.False(client.Pushed.TryTake(out message, 1500));
    }

    [Fact]
    public void MexPublishesTheContract()
    {
        MetadataExchangeClient mex = new MetadataExchangeClient(new Uri(Address + "/mex"), MetadataExchangeClientMode.MetadataExchange);
        ContractDescription contract = new WsdlImporter(mex.GetMetadata()).ImportAllContracts().Single(c => c.Name == "IDuplexService");
        Assert.Equal("Silverlight", contract.Namespace);
        // Sorting the names makes the check independent of operation order, and it requires
        // exactly these two operations.
        Assert.Equal(new[] { "PushPrices", "RequestPrice" }, contract.Operations.Select(o => o.Name).OrderBy(n => n));
    }
}
