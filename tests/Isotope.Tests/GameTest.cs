using System;
using System.IO;
using IsotopeHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Isotope.Tests
{
    /// <summary>
    /// Each test starts the program afresh, as the host does, with its saves in a folder of its own
    /// and a seeded Random.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath;
        protected Session Session;

        protected GameTest()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "isotope-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(Application.DataPathVariable, DataPath);
            Session = Session.Boot(1);
        }

        /// <summary>Starts the program again on the same saves.</summary>
        protected void Restart()
        {
            Session = Session.Boot(1);
        }

        protected void Run(params string[] commands)
        {
            foreach (var command in commands)
            {
                Session.Execute(command);
            }
        }

        public void Dispose()
        {
            Assert.Empty(EngineLoop.Errors);
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable(Application.DataPathVariable, null);
            if (Directory.Exists(DataPath))
            {
                Directory.Delete(DataPath, true);
            }
        }
    }
}
