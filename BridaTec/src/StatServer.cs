/*
 * Times named operations and keeps per-operation counts and durations. Setup creates one
 * StatHolder for each EnumStat value. Callers pair StatServer.Start, which returns a PerfHolder
 * holding the start tick, with StatServer.Finish, which adds the elapsed time into that holder's
 * totals under a lock on the holder. Before Setup or after Stop, Start returns null and Finish
 * ignores it, so callers need no checks around timing calls. A background task clears maintenance
 * mode 30 seconds after Setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace BridaTec
{
    public class StatHolder
    {
        public EnumStat EnumStat { get; set; }
        public long Count { get; set; }
        /// <summary>
        /// Counts calls that have started but not finished. ClearStats leaves it untouched, so
        /// calls in flight stay counted.
        /// </summary>
        public int ReferenceCount { get; set; }
        public double TotalTime { get; set; }
        public double AvgTime { get; set; }
        public double MaxTime { get; set; }
        public double MinTime { get; set; }
        public DateTime MaxTimeOccured { get; set; }
        public DateTime MinTimeOccured { get; set; }

        public StatHolder(EnumStat parEnumStat)
        {
            EnumStat = parEnumStat;
            ClearStats();
        }

        public void ClearStats()
        {
            Count = 0;
            TotalTime = 0;
            AvgTime = 0;
            MaxTime = 0;
            // MinTime starts at double.MaxValue so that the first finished call always becomes the
            // minimum.
            MinTime = double.MaxValue;
            MaxTimeOccured = DateTime.MinValue;
            MinTimeOccured = DateTime.MinValue;
        }

        public bool GetRunning()
        {
            return ReferenceCount > 0;
        }

    }

    public class PerfHolder
    {
        public ulong TickCount { get; private set; }
        public StatHolder StatHolder { get; private set; }

        public PerfHolder(StatHolder parStatHolder, ulong parTickCount)
        {
            StatHolder = parStatHolder;
            TickCount = parTickCount;
        }

        public override string ToString()
        {
            if (StatHolder != null)
            {
                return StatHolder.EnumStat.ToString();
            }
            return "NA, StatHolder not assigned";
        }

        public EnumStat GetEnumStat()
        {
            return StatHolder.EnumStat;
        }

        /// <summary>
        /// GetTickCount64 counts milliseconds since the system started, so this gives the time
        /// since Start created the holder.
        /// </summary>
        public long GetElapsedMilliseconds()
        {
            return (long)(StatServer.GetTickCount64() - TickCount);
        }

    }

    public static class StatServer
    {

        [DllImport("kernel32.dll")]
        public static extern ulong GetTickCount64();

        private static bool MaintenanceMode;
        private static bool ServiceRunning;
        private static bool Started;
        private static StatHolder[] ListStatHolders;

        public static void Setup()
        {
            ServiceRunning = true;
            Started = false;
            MaintenanceMode = true;
            // Holders are indexed by the int value of each enum member, which assumes EnumStat
            // values run from 0 to count-1 with no gaps. Started is set only after the array is
            // filled.
            ListStatHolders = new StatHolder[Enum.GetValues(typeof(EnumStat)).Length];
            foreach (EnumStat aEnumStat in Enum.GetValues(typeof(EnumStat)))
                ListStatHolders[(int)aEnumStat] = new StatHolder(aEnumStat);
            Started = true;
            (new Task(TurnMaintenanceModeOff)).Start();
        }

        public static bool GetMaintenanceMode()
        {
            return MaintenanceMode;
        }

        /// <summary>
        /// Only switches the mode on and always returns true.
        /// </summary>
        public static bool SetMaintenanceMode()
        {
            return MaintenanceMode = true;
        }

        public static void ClearStats()
        {
            foreach (EnumStat aEnumStat in Enum.GetValues(typeof(EnumStat)))
                lock (ListStatHolders[(int)aEnumStat])
                    ListStatHolders[(int)aEnumStat].ClearStats();
        }

        public static void Stop()
        {
            // After this, Finish records nothing, so ReferenceCount for calls still running at
            // this point is never decremented.
            ServiceRunning = false;
        }

        public static PerfHolder Start(EnumStat parEnumStat)
        {
            PerfHolder oPerfHolder = null;
            if (Started && ServiceRunning)
            {
                StatHolder oStatHolder = ListStatHolders[(int)parEnumStat];
                lock (oStatHolder)
                {
                    oPerfHolder = new PerfHolder(oStatHolder, StatServer.GetTickCount64());
                    oStatHolder.ReferenceCount += 1;
                }
            }
            return oPerfHolder;
        }

        public static void Finish(PerfHolder parPerfHolder)
        {
            if (Started && ServiceRunning && parPerfHolder != null)
            {
                StatHolder oStatHolder = parPerfHolder.StatHolder;
                lock (oStatHolder)
                {
                    oStatHolder.ReferenceCount -= 1;
                    // Worked example: calls lasting 10 and 30 ms give Count 2, TotalTime 40,
                    // AvgTime 20, MaxTime 30 and MinTime 10. When every call took 0 ms, the
                    // average stays 0.
                    ulong elapsedTime = StatServer.GetTickCount64() - parPerfHolder.TickCount;
                    oStatHolder.Count += 1;
                    oStatHolder.TotalTime += elapsedTime;
                    if (oStatHolder.TotalTime > 0)
                        oStatHolder.AvgTime = oStatHolder.TotalTime / oStatHolder.Count;
                    else
                        oStatHolder.AvgTime = 0;
                    if (oStatHolder.MaxTime < elapsedTime)
                    {
                        oStatHolder.MaxTime = elapsedTime;
                        oStatHolder.MaxTimeOccured = DateTime.UtcNow;
                    }
                    if (oStatHolder.MinTime > elapsedTime)
                    {
                        oStatHolder.MinTime = elapsedTime;
                        oStatHolder.MinTimeOccured = DateTime.UtcNow;
                    }
                }
            }
        }

        public static List<StatHolder> GetStats()
        {
            // Returns the live holder objects, not snapshots, for operations called at least once
            // since the last clear.
            return ListStatHolders.Where(w => w.Count > 0).ToList();
        }

        private static void TurnMaintenanceModeOff()
        {
            // Thread.Sleep takes milliseconds, so this waits 30 seconds on a task thread before
            // clearing the flag.
            Thread.Sleep(30000);
            MaintenanceMode = false;
        }



    }
}
