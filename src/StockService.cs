using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;

namespace DuplexService
{
    /// <summary>
    /// Each call keeps its thread busy until its caller is gone, pushing prices to it on a timer.
    /// </summary>
    public class StockService : IDuplexService
    {
        private IDuplexClient client;
        private readonly ManualResetEvent clientGone = new ManualResetEvent(false);

        public void RequestPrice(string stocksyb)
        {
            this.client = OperationContext.Current.GetCallbackChannel<IDuplexClient>();
            // Stock in which prices are wanted.
            List<string> syblist = new List<string>();
            syblist.Add("Yahoo");
            syblist.Add("Microsoft");
            syblist.Add("Google");
            IEnumerable<string> matches = from s in syblist
                                          where s == stocksyb
                                          select s;
            // Names in the list are distinct, so SingleOrDefault finds at most one; a null or
            // unknown symbol gives null.
            string match = matches.SingleOrDefault();
            if (match == null)
            {
                client.PushPrices("Invalid Stock Request");
                return;
            }
            //Setup a Timer
            using (Timer t = new Timer(new TimerCallback(PushData), stocksyb, 1000, 1000))
            {
                //Wait to keep timer running
                clientGone.WaitOne();
            }
        }
        Random random = new Random();
        void PushData(Object o)
        {
            // The upper bound is exclusive, so prices run from 201 to 204.
            string s = random.Next(201, 205).ToString();
            try
            {
                client.PushPrices(s);
            }
            catch
            {
                // The client is gone; a throw here would end the host.
                clientGone.Set();
            }
        }
    }
}
