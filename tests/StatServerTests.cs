/*
 * Tests StatServer's timing statistics: Start and Finish bracket an operation, and a stat's holder
 * appears in GetStats only after its first Finish. ClearStats removes the holders without
 * upsetting a timing still in flight. After Stop, Start returns null and Finish changes nothing.
 * Maintenance mode is on after Setup and ends by itself, and SetMaintenanceMode turns it back on.
 */
using System.Linq;
using System.Threading;
using BridaTec;
using Xunit;

namespace Libraries.Tests
{
    public class StatServerTests
    {
        private static StatHolder Holder(EnumStat parEnumStat)
        {
            return StatServer.GetStats().SingleOrDefault(s => s.EnumStat == parEnumStat);
        }

        [Fact]
        public void TimesOperationsBetweenStartAndFinish()
        {
            StatServer.Setup();
            Assert.True(StatServer.GetMaintenanceMode());

            var first = StatServer.Start(EnumStat.StatServer_StatServerTask);
            // A timing that has started but not finished leaves the stat absent from GetStats.
            Assert.Null(Holder(EnumStat.StatServer_StatServerTask));
            Thread.Sleep(60);
            StatServer.Finish(first);
            var second = StatServer.Start(EnumStat.StatServer_StatServerTask);
            StatServer.Finish(second);

            var holder = Holder(EnumStat.StatServer_StatServerTask);
            Assert.Equal(2, holder.Count);
            Assert.Equal(0, holder.ReferenceCount);
            // The first timing slept 60 ms and the second did not, so the maximum is at least 50
            // and the minimum below 50; the average is the total divided by two.
            Assert.InRange(holder.MaxTime, 50, 5000);
            Assert.InRange(holder.MinTime, 0, 49);
            Assert.Equal(holder.TotalTime / 2, holder.AvgTime);

            StatServer.ClearStats();
            Assert.Null(Holder(EnumStat.StatServer_StatServerTask));
        }

        [Fact]
        public void ClearStatsKeepsTimingsInFlightBalanced()
        {
            StatServer.Setup();
            var running = StatServer.Start(EnumStat.StatServer_OSStatisticsRefresh);

            StatServer.ClearStats();
            // The running timing keeps its own holder, so after ClearStats it still finishes into
            // that holder, for a count of 1.
            var holder = running.StatHolder;
            Assert.True(holder.GetRunning());
            StatServer.Finish(running);

            Assert.Equal(1, holder.Count);
            Assert.False(holder.GetRunning());
        }

        [Fact]
        public void AfterStopNothingIsRecorded()
        {
            StatServer.Setup();
            var running = StatServer.Start(EnumStat.StatServer_Setup);

            StatServer.Stop();
            Assert.Null(StatServer.Start(EnumStat.StatServer_Setup));
            StatServer.Finish(null);
            StatServer.Finish(running);

            // The holder keeps the reference from the Start made before Stop, and its count stays
            // 0 because Finish recorded nothing.
            Assert.Equal(1, running.StatHolder.ReferenceCount);
            Assert.Equal(0, running.StatHolder.Count);
            // Setup runs again so that StatServer is running for the tests that follow.
            StatServer.Setup();
        }

        [Fact]
        public void MaintenanceModeEndsThirtySecondsAfterSetup()
        {
            StatServer.Setup();
            Assert.True(StatServer.GetMaintenanceMode());
            // Maintenance mode must end on its own within the wait, which allows up to 60 s.
            Assert.True(TestEnvironment.WaitFor(() => !StatServer.GetMaintenanceMode(), 60000));

            Assert.True(StatServer.SetMaintenanceMode());
            Assert.True(StatServer.GetMaintenanceMode());
        }
    }
}
