using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.FenvilorLib.Unity3D.MoreGames;
using Assets.FenvilorLib.Unity3D.NGUI.FullVersionHelper;
using example;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    // The game started through the host on its own options folder, with the printed lines kept.
    // `before` runs ahead of the start, with PlayerPrefs already on that folder.
    public class TestHost : Host
    {
        public readonly List<string> Lines = new List<string>();

        public TestHost(Action before = null)
        {
            var folder = Path.Combine(Path.GetTempPath(), "letters-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("LETTERS_PREFS_DIR", folder);
            FullVersionHelperBase.SetPaidForTest(false);
            NewsHelper.NewsForTest = null;
            Engine.Output = Lines.Add;
            Engine.Reset();
            if (before != null)
            {
                before();
            }
            UnityEngine.Random.InitState(1);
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

        // The lines printed since the mark.
        public List<string> Since(int mark)
        {
            return Lines.Skip(mark).ToList();
        }

        public void NoErrors()
        {
            Assert.Empty(Engine.Exceptions);
        }
    }
}
