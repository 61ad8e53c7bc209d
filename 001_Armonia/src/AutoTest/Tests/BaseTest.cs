/*
 * Holds the settings and timing shared by all automated tests. It also defines the hooks each test
 * overrides: setup, which can refuse by returning false, then execution, validation and cleanup.
 * The base setup and cleanup do nothing.
 */
using GarsalinSDK.Audio.Entities.AutoTests;
using System;
namespace Armonia.AutoTest.Tests
{
    public abstract class BaseTest
    {
        public AutoTestType Type { get; set; }

        /// <summary>
        /// Number of repetition
        /// </summary>
        public int Repeat { get; set; }

        /// <summary>
        /// Wait time before execute test
        /// </summary>
        public int WaitBeforeExecution { get; set; }

        /// <summary>
        /// Minimum number of success
        /// </summary>
        public int MinimumSuccess { get; set; }

        /// <summary>
        /// Not execute test
        /// </summary>
        public bool Skip { get; set; }

        public bool StopOnFail { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// Computed on every read as EndTime minus StartTime, which this class never sets. For
        /// example, a start at 10:00:00 and an end at 10:00:12 give 12 seconds. Tests compare this
        /// with their ValidationMaxTime.
        /// </summary>
        public TimeSpan Duration { get { return EndTime - StartTime; } }


        /// <summary>
        /// Defaults: one repetition that needs one success, and 10 seconds of wait before
        /// execution.
        /// </summary>
        protected BaseTest()
        {
            Repeat = 1;
            MinimumSuccess = 1;
            WaitBeforeExecution = 10;
        }

        public virtual void AfterExecuteTest(Armonia.Model.Host host)
        {

        }
        
        public virtual bool BeforeExecuteTest(Armonia.Model.Host host)
        {
            return true;
        }

        public abstract void ExecuteTest(Armonia.Model.Host host);
        public abstract bool ValidateTest(Armonia.Model.Host host);
    }
}
