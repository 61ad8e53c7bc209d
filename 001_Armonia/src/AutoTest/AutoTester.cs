/*
 * Loads a JSON test configuration, waits for the host to finish starting, then runs the configured
 * tests on a background task and ends the process with exit code 0 or 1. SetHost hooks the startup
 * event, and the handler checks the boot time against MaxBootTime before starting the run. Each
 * outer repeat runs every non-skipped test up to that test's own Repeat count, and the run stops
 * once MinimumSuccess outer repeats have passed. Fewer passed repeats than MinimumSuccess, or a
 * boot timeout, copies the log to an error report beside it and exits with code 1.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Armonia.AutoTest.TestConfiguration;
using Armonia.Model;
using Caliburn.Micro;
using Newtonsoft.Json;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.Extensions;
using GarsalinSDK.Diagnostics.Logging;
using Armonia.UI.Shell;
using GarsalinSDK.Audio.Projects.Interfaces;

namespace Armonia.AutoTest
{
	public class AutoTester
	{
		/// <summary>
		/// Taken in the constructor, so the measured boot time runs from the creation of this
		/// tester to the host's StartupCompleted event.
		/// </summary>
		private readonly DateTime m_startTime;

		/// <summary>
		/// Set when startup exceeded MaxBootTime; the tests still run, but this flag alone forces
		/// exit code 1 and the error report.
		/// </summary>
		private bool m_bootTimeout;

		private AutoTesterConfiguration m_currentConfiguration;

		private Host m_host;

		public AutoTester(string configPath)
		{
			m_startTime = DateTime.Now;

			AutoTestLogger.GetInstance().AddLog("AutoTest started!", LogMessageType.Information);

			loadTests(configPath);

			AutoTestLogger.GetInstance().IsVerbose = m_currentConfiguration.Verbose;
		}

		/// <summary>
		/// Example: with MaxBootTime 30 and startup completing 42.5 seconds after construction, the
		/// flag is set and a warning is logged.
		/// </summary>
		private void m_host_StartupCompleted(object sender, EventArgs e)
		{
			var bootSeconds = (DateTime.Now - m_startTime).TotalSeconds;

			if (bootSeconds > m_currentConfiguration.MaxBootTime)
			{
				m_bootTimeout = true;

				AutoTestLogger.GetInstance().AddLog($"Startup completed in {bootSeconds}! Max boot time: {m_currentConfiguration.MaxBootTime}", LogMessageType.Warning);
			}
			else
			{
				AutoTestLogger.GetInstance().AddLog($"Startup completed in {bootSeconds}", LogMessageType.Information);
			}

			// The run sleeps and then ends the process, so it is moved off the thread that raised
			// StartupCompleted.
			Task.Factory.StartNew(ExecuteAutomaicTests);
		}

		private void ExecuteAutomaicTests()
		{
			var path = AutoTestLogger.GetInstance().LogPath;
			var errorPath = Path.Combine(Path.GetDirectoryName(path), "AutoTestErrorReport.log");

			// Removes a report left by an earlier run, because File.Copy below does not overwrite
			// and would throw on an existing file.
			File.Delete(errorPath);

			var shell = IoC.Get<IShell>();

			shell.IsAutoTestRunning = true;

			var audioSystemManagementService = IoC.Get<IAudioSystemManagementService>();

			audioSystemManagementService.SetAutoSaveTimer(TimeSpan.Zero);

			Thread.Sleep(TimeSpan.FromSeconds(m_currentConfiguration.IdleTime));

			var passedRepeats = 0;

			// Repeats left after the run ends early on MinimumSuccess never run, so they are not failed.
			var ranRepeat = m_currentConfiguration.Repeat;

			try
			{
				for (var i = 0; i < m_currentConfiguration.Repeat; i++)
				{
					var success = 0;

					var skipped = 0;

					foreach (var test in m_currentConfiguration.TestList)
					{
						if (test.Skip)
						{
							++skipped;

							AutoTestLogger.GetInstance().AddLog($"Test {test.Type} skipped.", LogMessageType.Information);

							continue;
						}

						// Passing attempts of this test within the current outer repeat; reaching
						// MinimumSuccess ends the attempts early.
						var passedRuns = 0;

						for (var repeat = 0; repeat < test.Repeat; repeat++)
						{
							Thread.Sleep(TimeSpan.FromSeconds(test.WaitBeforeExecution));

							AutoTestLogger.GetInstance().AddLog($"Test {test.Type} started!", LogMessageType.Information);

							if (!test.BeforeExecuteTest(m_host))
							{
								AutoTestLogger.GetInstance().AddLog($"Test {test.Type} failed in {test.Duration}!", LogMessageType.Warning);

								// A failed pre-check counts as a failed attempt but skips
								// execution and validation; the clean-up still empties the
								// entity lists it filled.
								test.AfterExecuteTest(m_host);

								continue;
							}

							test.StartTime = DateTime.Now;

							test.ExecuteTest(m_host);

							test.EndTime = DateTime.Now;

							test.AfterExecuteTest(m_host);

							if (test.ValidateTest(m_host))
							{
								++passedRuns;

								AutoTestLogger.GetInstance().AddLog($"Test {test.Type} succeded in {test.Duration}!", LogMessageType.Information);

								if (passedRuns >= test.MinimumSuccess)
								{
									break;
								}
							}
							else
							{
								AutoTestLogger.GetInstance().AddLog($"Test {test.Type} failed in {test.Duration}!", LogMessageType.Warning);
							}
						}

						// With a MinimumSuccess of 0, a test counts as passed even with no passing
						// attempt; a test-level or global StopOnFail ends the current outer
						// repeat.
						if (passedRuns >= test.MinimumSuccess)
						{
							++success;
						}
						else
						{
							if (test.StopOnFail || m_currentConfiguration.StopOnFail)
							{
								AutoTestLogger.GetInstance().AddLog("Forced auto tests stop.", LogMessageType.Warning);

								break;
							}
						}
					}

					// Tests not reached after a StopOnFail break count as failed: 5 tests, 1
					// skipped, 2 passed, then a stop gives 5 - 1 - 2 = 2.
					var fail = m_currentConfiguration.TestList.Count - skipped - success;

					AutoTestLogger.GetInstance().AddLog($"Total tests: {m_currentConfiguration.TestList.Count} - Succeded: {success} - Failed: {fail} - Skipped: {skipped}", LogMessageType.Information);

					Thread.Sleep(TimeSpan.FromSeconds(3));

					// An outer repeat passes only when no test failed; reaching MinimumSuccess
					// passed repeats records how many repeats ran and ends the run.
					if (fail <= 0)
					{
						++passedRepeats;

						if (passedRepeats >= m_currentConfiguration.MinimumSuccess)
						{
							ranRepeat = i + 1;

							break;
						}
					}
					else
					{
						if (m_currentConfiguration.StopOnFail)
						{
							AutoTestLogger.GetInstance().AddLog("Forced all auto tests stop.", LogMessageType.Warning);

							break;
						}
					}
				}

				if (m_bootTimeout)
				{
					AutoTestLogger.GetInstance().AddLog("Boot time test failed!", LogMessageType.Warning);
				}

				AutoTestLogger.GetInstance().AddLog($"Total repeat: {m_currentConfiguration.Repeat} - Succeded: {passedRepeats} - Failed: {ranRepeat - passedRepeats}", LogMessageType.Information);
			}
			catch (Exception ex)
			{
				AutoTestLogger.GetInstance().AddLog(ex.GetLogMessage(), LogMessageType.Warning);

				// Sends the run into the failure branch below whenever MinimumSuccess is not
				// negative.
				passedRepeats = -1;
			}

			Thread.Sleep(TimeSpan.FromSeconds(3));

			var exitCode = 0;

			if (passedRepeats < m_currentConfiguration.MinimumSuccess || m_bootTimeout)
			{
				File.Copy(path, errorPath);

				exitCode = 1;
			}

			Thread.Sleep(TimeSpan.FromSeconds(3));

			IoC.Get<IShell>().IsAutoTestRunning = false;

			//Force host application stop, at the moment avalon tasks are hanging the application closure.
			Environment.Exit(exitCode);
		}

		private void loadTests(string configPath)
		{
			using (var streamReader = new StreamReader(configPath))
			{
				var json = streamReader.ReadToEnd();

				m_currentConfiguration = JsonConvert.DeserializeObject<AutoTesterConfiguration>(json, new JsonBaseTestConverter());
			}
		}

		/// <summary>
		/// Must be called once, before the host raises StartupCompleted, or the tests never start;
		/// a second call throws.
		/// </summary>
		public void SetHost(Host host)
		{
			if (m_host != null)
			{
				throw new Exception("Host application already registered!");
			}
			m_host = host;
			m_host.StartupCompleted += m_host_StartupCompleted;
		}
	}
}
