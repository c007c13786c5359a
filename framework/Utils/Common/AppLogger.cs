/*
 * Supplies loggers that write through Microsoft.Extensions.Logging to standard error and to
 * System.Diagnostics.Trace. The factory is built on the first read of Factory and holds one
 * provider, which hands out a TextLogger for each category. CreateLogger names the category after
 * a type's full name. Each logger drops messages below Information and writes one timestamped line
 * per message, followed by the exception text when there is one.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Utils.Common
{
    public static class LoggingLevelConstant
    {
        public const string ErrorLevel = "Error";
    }

    /// <summary>Creates the application's loggers; messages go to the console and to Trace.</summary>
    public static class AppLogger
    {
        private static ILoggerFactory _factory;

        public static ILoggerFactory Factory
        {
            get
            {
                if (_factory == null)
                {
                    var factory = new LoggerFactory();
                    factory.AddProvider(new TextLoggerProvider());
                    _factory = factory;
                }
                return _factory;
            }
        }

        public static ILogger CreateLogger(Type type)
        {
            // A null type gives the category PELDEBEX.
            return Factory.CreateLogger(type?.FullName ?? "PELDEBEX");
        }

        private sealed class TextLoggerProvider : ILoggerProvider
        {
            public ILogger CreateLogger(string categoryName) => new TextLogger(categoryName);

            public void Dispose()
            {
            }
        }

        private sealed class TextLogger : ILogger
        {
            private readonly string _category;

            public TextLogger(string category)
            {
                _category = category;
            }

            /// <summary>
            /// Scopes are not supported. A using statement accepts the null this returns, so
            /// callers that open scopes still run.
            /// </summary>
            public IDisposable BeginScope<TState>(TState state) => null;

            /// <summary>
            /// LogLevel ascends Trace, Debug, Information, Warning, Error, Critical, None. So
            /// Information through Critical pass, and None is excluded by the explicit check.
            /// </summary>
            public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None && logLevel >= LogLevel.Information;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (!IsEnabled(logLevel))
                {
                    return;
                }

                // Time is local. A warning from category A.B prints as the time, then [Warning]
                // A.B: and the formatted text.
                string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{logLevel}] {_category}: {formatter(state, exception)}";
                if (exception != null)
                {
                    line += Environment.NewLine + exception;
                }

                Console.Error.WriteLine(line);
                Trace.WriteLine(line);
            }
        }
    }
}
