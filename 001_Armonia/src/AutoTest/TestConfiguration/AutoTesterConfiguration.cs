/*
 * Holds the run settings of the auto tester and the ordered list of tests it executes.
 */
using System.Collections.Generic;
using Armonia.AutoTest.Tests;

namespace Armonia.AutoTest.TestConfiguration
{
    public class AutoTesterConfiguration
    {
        public int MaxBootTime { get; set; }

        public int IdleTime { get; set; }

        public int Repeat { get; set; }

        public int MinimumSuccess { get; set; }

        public bool Verbose { get; set; }

        public bool StopOnFail { get; set; }

        public List<BaseTest> TestList { get; set; }

        /// <summary>
        /// Defaults apply to any property a configuration leaves out: verbose on, one repetition,
        /// one required success, idle 10, boot limit 30, and an empty test list rather than null.
        /// </summary>
        public AutoTesterConfiguration()
        {
            Verbose = true;
            TestList = new List<BaseTest>();
            Repeat = 1;
            IdleTime = 10;
            MaxBootTime = 30;
            MinimumSuccess = 1;
        }
    }
}
