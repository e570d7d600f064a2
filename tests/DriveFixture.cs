using System;
using Xunit;

// The stand-in is one global state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhloemCommWrapper.Tests
{
    /// <summary>
    /// A wrapper over the test drive file with channel 0 open and the groups and parameters of
    /// drive 0 browsed; group 0 is group 1 (Speed, Mode), group 1 is group 2 (Secret).
    /// </summary>
    public abstract class DriveFixture : IDisposable
    {
        protected readonly PhloemWrapper W = new PhloemWrapper();

        protected DriveFixture()
        {
            W.BrowseChannels();
            W.InitCommunication(0);
            W.Channel_BrowseDrives(0);
            W.Drive_BrowseGroups(0, 0);
            for (int group = 0; group < W.Drive_GetNumberOfGroups(0, 0); group++)
            {
                W.Group_BrowseParameters(0, 0, group);
            }
        }

        public void Dispose()
        {
            W.Dispose();
        }
    }
}
