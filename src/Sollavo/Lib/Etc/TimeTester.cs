using System.Diagnostics;

namespace Sollavo.Lib.Etc
{
    /// <summary>
    /// Measures how long a step takes and logs it when the step ends.
    /// </summary>
    public class TimeTester
    {
        private readonly string _Name;
        private readonly Stopwatch _Watch = Stopwatch.StartNew();

        private TimeTester(string name)
        {
            _Name = name;
        }

        public static TimeTester CreateTester(string name)
        {
            return new TimeTester(name);
        }

        public void TestEnd()
        {
            DebugTool.Log(_Name + ": " + _Watch.ElapsedMilliseconds + " ms");
        }
    }
}
