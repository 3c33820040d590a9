// STAND-IN, NOT THE REAL THING. The Media Sync Service (017) asks Dorsavan.WakeUp.WakeUpClass to
// arm the machine's wake-up timer before each scheduled slot, and creates a
// Dorsavan.Shutdown.ShutdownClass. Neither assembly is in this repository, and this machine has
// no wake-up timer to set. This stand-in sets nothing: it records each wake-up time it is asked
// for, in memory (WakeUpClass.Requested) and as one line per request, "yyyy-MM-dd HH:mm:ss", in
// WakeUpClass.LogFile (by default WakeUpTimes.txt in the program's base folder, which
// mono-service's -d: option sets), where a run can read it.
using System;
using System.Collections.Generic;
using System.IO;

namespace Dorsavan.WakeUp
{
    public class WakeUpClass
    {
        private static readonly object gate = new object();
        private static readonly List<DateTime> requested = new List<DateTime>();

        /// <summary>The file each requested wake-up time is appended to; null records none.</summary>
        public static string LogFile { get; set; } =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WakeUpTimes.txt");

        /// <summary>A copy of the wake-up times asked for so far in this process, oldest first.</summary>
        public static List<DateTime> Requested
        {
            get { lock (gate) { return new List<DateTime>(requested); } }
        }

        public WakeUpClass()
        {
        }

        /// <summary>Records pTime where the real class would arm the wake-up timer for it.</summary>
        public void SetWakeUpTime(DateTime pTime)
        {
            lock (gate)
            {
                requested.Add(pTime);
                if (LogFile != null)
                {
                    File.AppendAllText(LogFile, pTime.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine);
                }
            }
        }
    }
}

namespace Dorsavan.Shutdown
{
    /// <summary>Stand-in: the service only creates one; it does nothing.</summary>
    public class ShutdownClass
    {
        public ShutdownClass()
        {
        }
    }
}
