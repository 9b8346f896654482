using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using example;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    // The game started through the host, on its own options folder, with the printed lines kept.
    public class TestHost : Host
    {
        public readonly List<string> Lines = new List<string>();

        public TestHost(Action<string> prefs = null)
        {
            var folder = Path.Combine(Path.GetTempPath(), "letters-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("LETTERS_PREFS_DIR", folder);
            UnityEngine.Random.InitState(1);
            Engine.Output = Lines.Add;
            Start();
        }

        public void Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                Assert.True(Run(command), command);
            }
        }

        public bool Saw(string text)
        {
            return Lines.Any(l => l.Contains(text));
        }

        public void NoErrors()
        {
            Assert.Empty(Engine.Exceptions);
        }
    }
}
