using System;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene: tests must not run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sollavo.Tests
{
    /// <summary>AutoRotation turns the object 50 degrees a second about -z.</summary>
    public class AutoRotationTests
    {
        [Fact]
        public void TurnsFiftyDegreesASecondWhateverTheFrameLength()
        {
            EngineLoop.Reset();
            AutoRotation spinner = SceneBuilder.Add<AutoRotation>(null, "Spinner");

            EngineLoop.RunFrame(0.5f);
            EngineLoop.RunFrame(0.25f);

            Quaternion q = spinner.transform.localRotation;
            Assert.Equal(0f, q.x, 5);
            Assert.Equal(0f, q.y, 5);
            Assert.Equal(-50 * 0.75, 2 * Math.Atan2(q.z, q.w) * 180 / Math.PI, 3);
        }
    }
}
