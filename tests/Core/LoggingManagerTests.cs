/*
 * Checks that LoggingManager passes each of its levels on to NLog. Before each test, NLog's global
 * configuration is pointed at an in-memory target that takes every level from Trace to Fatal, and
 * it is cleared afterwards. The target's layout joins level, logger and message with bars.
 */
using System;
using System.Linq;
using Dorsavan.Logging;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace Backend.Tests.Core
{
    // NLog's LogManager is global state: every test that configures it stays in this class.
    public class LoggingManagerTests : IDisposable
    {
        private readonly MemoryTarget memory = new MemoryTarget("memory") { Layout = "${level}|${logger}|${message}" };

        public LoggingManagerTests()
        {
            var config = new LoggingConfiguration();
            // With every level routed to the target, a level the manager fails to forward shows up
            // as a missing entry.
            config.AddRule(LogLevel.Trace, LogLevel.Fatal, memory);
            LogManager.Configuration = config;
        }

        /// <summary>
        /// Setting the configuration to null detaches the memory target, so later tests do not
        /// write to it.
        /// </summary>
        public void Dispose() { LogManager.Configuration = null; }

        [Fact]
        public void EachLevelReachesNLog()
        {
            var log = new LoggingManager();

            log.LogForDebug("d");
            log.LogForDiagnostic("t");
            log.LogForInformational("i");
            log.LogForWarning("w");
            log.LogForError("e");
            log.LogForFatal("f {0}", 1);
            // LoggingLevel.None writes nothing, so seven calls give six entries, with Diagnostic
            // arriving as Trace and the format argument filled in as "f 1".
            log.Log(LoggingLevel.None, "n");

            // Replace drops the logger name, leaving level|message for the comparison.
            Assert.Equal(new[] { "Debug|d", "Trace|t", "Info|i", "Warn|w", "Error|e", "Fatal|f 1" },
                memory.Logs.Select(l => l.Replace("|Dorsavan.Logging.LoggingManager|", "|")).ToArray());
        }

        [Fact]
        public void FormattedMessageWithAMissingArgumentThrows()
        {
            // The format error reaches the caller, and nothing is written to the target.
            Assert.Throws<FormatException>(() => new LoggingManager().LogForError("{0} {1}", "only one"));
            Assert.Empty(memory.Logs);
        }
    }
}
