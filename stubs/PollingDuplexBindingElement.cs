// Stand-in for the Silverlight SDK's PollingDuplexBindingElement, which no registry serves. Mono's
// HTTP transport has no duplex, so each session goes over Mono's net.tcp at the HTTP port + 1.
namespace System.ServiceModel.Channels
{
    public class PollingDuplexBindingElement : BindingElement
    {
        private readonly CustomBinding tcp = new CustomBinding(new BinaryMessageEncodingBindingElement(), new TcpTransportBindingElement());

        public override IChannelListener<T> BuildChannelListener<T>(BindingContext context)
        {
            // Unlike the SDK element, which builds its listener on top of the binding elements
            // below it in the context, this stub never calls into them, so the encoder and HTTP
            // transport stacked under it are ignored.
            return tcp.BuildChannelListener<T>(Tcp(new Uri(context.ListenUriBaseAddress, context.ListenUriRelativeAddress)), context.BindingParameters);
        }

        public override bool CanBuildChannelListener<T>(BindingContext context)
        {
            return tcp.CanBuildChannelListener<T>(context.BindingParameters);
        }

        public override IChannelFactory<T> BuildChannelFactory<T>(BindingContext context)
        {
            return new Factory<T>(tcp.BuildChannelFactory<T>(context.BindingParameters));
        }

        public override bool CanBuildChannelFactory<T>(BindingContext context)
        {
            return tcp.CanBuildChannelFactory<T>(context.BindingParameters);
        }

        public override BindingElement Clone()
        {
            return new PollingDuplexBindingElement();
        }

        public override T GetProperty<T>(BindingContext context)
        {
            return tcp.GetProperty<T>(context.BindingParameters);
        }

        private static Uri Tcp(Uri http)
        {
            return new UriBuilder(http) { Scheme = "net.tcp", Port = http.Port + 1 }.Uri;
        }

        // Mono's TCP factory refuses an http via.
        private class Factory<T> : ChannelFactoryBase<T>
        {
            private readonly IChannelFactory<T> inner;

            public Factory(IChannelFactory<T> inner)
            {
                this.inner = inner;
            }

            protected override T OnCreateChannel(EndpointAddress address, Uri via)
            {
                return inner.CreateChannel(address, Tcp(via));
            }

            protected override void OnOpen(TimeSpan timeout)
            {
                inner.Open(timeout);
            }

            protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
            {
                return inner.BeginOpen(timeout, callback, state);
            }

            protected override void OnEndOpen(IAsyncResult result)
            {
                inner.EndOpen(result);
            }
        }
    }
}
