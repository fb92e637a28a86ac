using SOCUserInterface.Utilities;
using Xunit;

namespace ConverterTests.SOCUserInterface
{
    public class HelpInfoProviderTests
    {
        // F1 and the help command open the topic of the wizard page shown.
        [Theory]
        [InlineData(0, "m580upcnvrt_D-SE-0062229.htm#D-SE-0062229")]
        [InlineData(1, "m580upcnvrt_D-SE-0062303.htm#D-SE-0062303")]
        [InlineData(4, "m580upcnvrt_D-SE-0062304.htm#D-SE-0062304")]
        [InlineData(6, "m580upcnvrt_D-SE-0062302.htm#D-SE-0062302")]
        [InlineData(7, "m580upcnvrt_D-SE-0062305.htm#D-SE-0062305")]
        [InlineData(9, "m580upcnvrt_D-SE-0062229.htm#D-SE-0062229")]
        public void HelpTopicFollowsThePage(int page, string topic)
        {
            // ActivePageIndex is static, so each case sets it right before reading the topic.
            // Pages 0 and 9 expect the same topic.
            HelpInfoProvider.ActivePageIndex = page;

            Assert.Equal(topic, HelpInfoProvider.GetHelpPageName());
        }
    }
}
