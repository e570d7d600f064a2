/*
 * Checks channel browsing and drive listing through the wrapper from DriveFixture, whose
 * constructor has already browsed the channels, opened channel 0, browsed its drives and browsed
 * the groups of drive 0.
 */
using Xunit;

namespace PhloemCommWrapper.Tests
{
    public class ChannelTests : DriveFixture
    {
        [Fact]
        public void BrowsingFindsTheChannelsAndDestroyingOrDisposingEmptiesTheList()
        {
            Assert.Equal(2, W.GetNumberOfChannels());
            Assert.Equal(1U, W.Channel_GetPortType(0));
            Assert.Equal("Serial", W.Channel_GetPortTypeName(0));
            Assert.Equal("/dev/ttyS1", W.Channel_GetPortAddress(0));
            Assert.Equal("Service port", W.Channel_GetName(0));
            Assert.False(W.Channel_IsDynamic(0));
            Assert.Equal("Network", W.Channel_GetName(1));
            Assert.True(W.Channel_IsDynamic(1));

            // Destroying the channels empties the list; Refresh then browses again, answers 0 and
            // finds the same two channels.
            W.DestroyChannels();
            Assert.Equal(0, W.GetNumberOfChannels());
            Assert.Equal(0, W.Refresh());
            Assert.Equal(2, W.GetNumberOfChannels());
            // A second wrapper is disposed twice, once explicitly and once by the using block,
            // without throwing, and disposing it also empties W's channel list.
            using (PhloemWrapper disposedTwice = new PhloemWrapper())
            {
                disposedTwice.Dispose();
            }
            Assert.Equal(0, W.GetNumberOfChannels());
        }

        [Fact]
        public void OpenedChannelListsItsDrivesWithUtf8NamesAndAnUnopenedOneIsRefused()
        {
            Assert.Equal(2, W.Channel_GetNumberOfDrives(0));
            Assert.Equal("Förderband", W.Drive_GetName(0, 0));
            Assert.Equal("Δ drive", W.Drive_GetName(0, 1));
            // Channel 1 was never opened, so browsing its drives answers -1 and it lists no
            // drives.
            Assert.Equal(-1, W.Channel_BrowseDrives(1));
            Assert.Equal(0, W.Channel_GetNumberOfDrives(1));

            Assert.Equal(0, W.CloseCommunication(0));
            Assert.Equal(-1, W.Drive_BrowseGroups(0, 0));
        }
    }
}
