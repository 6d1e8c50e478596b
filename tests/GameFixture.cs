using System;
using System.IO;
using Orx.Host;
using Xunit;

// The scopes are static: tests that start and end them must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Orx.Core.Tests
{
    /// <summary>
    /// The game's scopes are static, as the engine keeps them: every test shares one started host
    /// on the shipped data and a storage folder of its own.
    /// </summary>
    public static class GameFixture
    {
        private static readonly Lazy<HostSession> _session = new Lazy<HostSession>(() =>
        {
            var session = new HostSession(DataDirectory, NewStorageDirectory(), TextWriter.Null);
            session.Start("de");
            return session;
        });

        public static HostSession Session => _session.Value;

        public static string DataDirectory
        {
            get
            {
                var directory = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(directory, "Orx.slnx")))
                {
                    directory = Path.GetDirectoryName(directory);
                }

                return Path.Combine(directory, "data");
            }
        }

        public static string NewStorageDirectory() =>
            Path.Combine(Path.GetTempPath(), "orx-tests-" + Guid.NewGuid().ToString("N"));
    }
}
