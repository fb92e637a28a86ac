using System;
using App.Resources;
using Xunit;

namespace ConverterTests.VelriVia
{
    public class SessionRefusalTests
    {
        sealed class LicenceSession : SessionBase
        {
            internal override ClientBase.ConfigSource Source => new ClientBase.ConfigSource();
            internal override string EndpointName => "deviceservices";
            internal override byte[] SecretKey => new byte[16];
        }

        [Fact]
        public void SessionRequest_IsRefused_AndOpensNoSession()
        {
            ushort handle = 0;
            Response response = null;

            Exception refusal = Record.Exception(() => response = new LicenceSession().ExecuteRequest(ref handle, new byte[] { 1, 0 }));

            Assert.NotNull(refusal);
            Assert.Null(response);
            Assert.Equal(0, handle);
        }
    }
}
