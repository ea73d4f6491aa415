/*
 * Tests the exception library's factories, its logging hooks and its string-table format helpers.
 * A recording logger is added to the process-wide logger list for one test and removed in a
 * finally block, so no later test sees its entries. The factory tests check both how an exception
 * is built (message, debug and machine-local details) and how an inner exception is refused when
 * the target type lacks a (string, Exception) constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SelviZa.Exceptions;
using Xunit;

// Loggers and the automation handlers are process-wide: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ExceptionsTests
    {
        /// <summary>
        /// Keeps every call in arrival order, so a test can check how many times the library logged
        /// and with which reason.
        /// </summary>
        private class RecordingLogger : ILogger
        {
            /// <summary>
            /// Each entry holds the exception, reason and stack trace exactly as passed in; the
            /// tests check Item3 for null or non-empty.
            /// </summary>
            public readonly List<Tuple<Exception, LGExceptionLogging.LogReason, string>> Seen =
                new List<Tuple<Exception, LGExceptionLogging.LogReason, string>>();

            public void LogException(Exception exception, LGExceptionLogging.LogReason reason, string stackTrace)
            {
                Seen.Add(Tuple.Create(exception, reason, stackTrace));
            }
        }

        /// <summary>Has a (string) constructor but no (string, Exception) one.</summary>
        public class MessageOnlyException : Exception
        {
            public MessageOnlyException(string message) : base(message) { }
        }

        /// <summary>
        /// The library's own assembly, handed to ResourceInfoTuple so the lookup reads the
        /// library's StringTable resources.
        /// </summary>
        private static readonly Assembly Library = typeof(LGException).Assembly;

        [Fact]
        public void FactoryBuildsFromResourceAndLogsOnConstructThenOnLog()
        {
            var logger = new RecordingLogger();
            // Added before the exception is built, because the OnConstruct entry arrives during
            // construction; without the removal in finally it would stay registered for every
            // later test.
            LGExceptionLogging.Loggers.Add(logger);
            try
            {
                IllegalArgumentException e = IllegalArgumentExceptionFactory.ConstructFromResource(
                    new ResourceInfoTuple(Library, "StringTable", "IllegalArgument"), "width");

                // Message is only checked as starting with the formatted text, while DebugDetail
                // must equal it exactly.
                Assert.StartsWith("Illegal argument detected in argument width.", e.Message);
                Assert.Equal("Illegal argument detected in argument width.", e.DebugDetail);
                Assert.Same(e, logger.Seen[0].Item1);
                Assert.Equal(LGExceptionLogging.LogReason.OnConstruct, logger.Seen[0].Item2);
                // A log on construction carries a non-empty stack trace, while an explicit Log
                // call below passes null.
                Assert.False(string.IsNullOrEmpty(logger.Seen[0].Item3));

                // Log appends a second entry, so the count goes from 1 to 2.
                e.Log();
                Assert.Equal(2, logger.Seen.Count);
                Assert.Equal(LGExceptionLogging.LogReason.OnLog, logger.Seen[1].Item2);
                Assert.Null(logger.Seen[1].Item3);
            }
            finally
            {
                LGExceptionLogging.Loggers.Remove(logger);
            }
        }

        [Fact]
        public void FromStringsFillsBothDetails()
        {
            NullArgumentException e = NullArgumentExceptionFactory.ConstructFromStrings("user", "debug", "machine");
            Assert.Equal("debug", e.DebugDetail);
            Assert.Equal("machine", e.MachineLocalDetail);

            // Setting a detail the factory already filled replaces it.
            e.DebugDetail = "debug again";
            e.MachineLocalDetail = "machine again";
            Assert.Equal("debug again", e.DebugDetail);
            Assert.Equal("machine again", e.MachineLocalDetail);
        }

        [Fact]
        public void FormatHelpersFillTheirPlaceholders()
        {
            Assert.Equal("Illegal argument detected in argument width.", StringTable.IllegalArgumentFormatDebug("width"));
            Assert.Equal("Could not cast instance to type Plane.",
                StringTable.InvalidTypeFormat(System.Globalization.CultureInfo.InvariantCulture, "Plane"));
            Assert.Equal("Number of provided strings (1) is invalid, Strings length must be at least 2.",
                StringTable.WrongNumStringsFormat(1, 2));
        }

        [Fact]
        public void InnerExceptionWithoutTwoArgumentConstructorGivesMissingConstructors()
        {
            // Asking for an inner exception on a type with only a (string) constructor makes the
            // factory throw LGException, while the same type without an inner exception builds
            // normally.
            LGException e = Assert.Throws<LGException>(() =>
                LGExceptionFactory<MessageOnlyException>.ConstructFromStrings("m", "d", new Exception("inner")));
            Assert.StartsWith("The object does not have the constructors needed", e.Message);

            MessageOnlyException built = LGExceptionFactory<MessageOnlyException>.ConstructFromStrings("m", "d");
            Assert.Equal("m", built.Message);
        }
    }
}
