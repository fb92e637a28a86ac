using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SOCUserInterface.Services;
using SOCUserInterface.Utilities;
using VelriVia;
using Xunit;

namespace ConverterTests.SOCUserInterface
{
    public class LicenseServiceTests
    {
        private static string NewStoragePath() => Path.Combine(Path.GetTempPath(), "ts-" + Guid.NewGuid().ToString("N"));

        // The start's UI thread, blocked on the licence check: what is posted to it never runs.
        private sealed class BlockedUiThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { }
        }

        // The start-up check, run as App runs it: blocked on a UI thread. The licensing client
        // refuses the identity, so the check returns with no licence.
        [Fact]
        public void RefusedIdentityLeavesNoLicence()
        {
            var service = new LicenseService();
            Exception refusal = null;
            var uiThread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new BlockedUiThreadContext());
                try
                {
                    service.InitializeLicensing(GSEIdentityData.prodIdentityData, NewStoragePath(), ConstantData.GetHostId(), string.Empty).GetAwaiter().GetResult();
                }
                catch (Exception exc)
                {
                    refusal = exc;
                }
            }) { IsBackground = true };
            uiThread.Start();

            Assert.True(uiThread.Join(TimeSpan.FromSeconds(10)), "the licence check hangs the UI thread");
            var (message, exception) = service.HandleLicensingException(Assert.IsType<PublicLicensingException>(refusal));

            Assert.Equal("Vendor keys are invalid.", message);
            Assert.Same(refusal, exception);
            Assert.Null(service.TSContent());
            Assert.Null(service.GetRemainingDays());
            Assert.False(service.ClockWindBackDetection());
            Assert.False(service.AcquireAndReturnLicense(ConstantData.GetFeatureName(), "1.0").IsSuccess);
        }

        // Requests need an initialized licensing object; the windows then show their generic error.
        [Fact]
        public async Task RequestsWithoutLicensingAreRefused()
        {
            var service = new LicenseService();

            var exc = await Assert.ThrowsAsync<InvalidOperationException>(() => service.GenerateCapabilityRequest("AB12-CD34", LicenseService.LicenseRequestType.Activation));
            await Assert.ThrowsAsync<InvalidOperationException>(() => service.SendCapabilityRequest("https://server", "AB12-CD34", ConstantData.GetFeatureName(), LicenseService.LicenseRequestType.Deactivation));
            await Assert.ThrowsAsync<InvalidOperationException>(() => service.ProcessCapabilityResponse(new byte[4], ConstantData.GetFeatureName()));
            Assert.Equal((string.Empty, (PublicLicensingException)null), service.HandleLicensingException(exc));
            Assert.False(service.SaveCapabilityRequest(Path.Combine(NewStoragePath(), "request.bin"), null));
        }

        // The licensing error found in the chain gets its text from ConstantData; a code the table
        // does not list keeps the exception's own message.
        [Theory]
        [InlineData((uint)ErrorCode.FLXERR_FEATURE_NOT_FOUND, "Requested Activation/Deactivation Id was not found.")]
        [InlineData((uint)ErrorCode.FLXERR_RESPONSE_STALE, "This response has already been processed before or is stale. Please proceed with a valid response file.")]
        [InlineData((uint)ErrorCode.FLXERR_UNKNOWN, "own message")]
        public void LicensingErrorsAreNamedFromTheTable(uint code, string expected)
        {
            var licensingException = new PublicServiceException("own message", code);

            var (message, exception) = new LicenseService().HandleLicensingException(
                new AggregateException(new InvalidOperationException("wrapper", licensingException)));

            Assert.Equal(expected, message);
            Assert.Same(licensingException, exception);
        }
    }
}
