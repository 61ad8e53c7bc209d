/*
 * Hosted service that keeps one child server executable running and restarts it when it exits by
 * itself. StartAsync launches the child through RunServer, and StopAsync stops it and then raises
 * OnServiceStopped. RunServer, StopServer and the exit handler are marked Synchronized, so they
 * lock the instance and share m_currentProcess and m_running without racing. ExecuteAsync
 * completes at once, so all work comes from start, stop, commands and exit events. Before each
 * launch a serial file is written beside the assembly if none exists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Extensions;

namespace SollaZa
{
    internal class SollaZa : BackgroundService
    {
        /// <summary>
        /// Raised by StopAsync once the child has been stopped.
        /// </summary>
        public event EventHandler? OnServiceStopped;

        private const string EXECUTABLE_NAME = "GarsalinArmoniaPlusServer.exe";
        private const string SERIAL_FILE_NAME = "serial";


        /// <summary>
        /// Holds the live child or null, and is replaced only under the instance lock.
        /// </summary>
        private Process? m_currentProcess = null;
        /// <summary>
        /// Set true only after a successful start, and cleared by StopServer.
        /// </summary>
        private bool m_running = false;

        /// <summary>
        /// Exit handler for the child server. It unsubscribes, disposes and clears the reference
        /// first, so that StopServer does not try to close a process that has already exited. It
        /// then restarts the server. The exit of a process that StopServer has already let go
        /// restarts nothing. It runs under the same lock as RunServer and StopServer.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void currentProcess_Exited(object? sender, EventArgs e)
        {
            LogManager.WriteTrace($"currentProcess_Exited called");

            // An exit raised just before StopServer unsubscribed can still arrive after the lock
            // is released, and this check drops it.
            if (sender != m_currentProcess)
                return;

            if (m_currentProcess != null)
            {
                m_currentProcess.Exited -= currentProcess_Exited;
                m_currentProcess.Dispose();
            }

            this.m_currentProcess = null;

            //stop and start new
            this.StopServer();
            this.RunServer();
        }

        protected override Task ExecuteAsync(CancellationToken stoppingToken) => Task.CompletedTask;

        /// <summary>
        /// Writes a new GUID in "N" form (32 hex digits, no dashes) to the serial file and never
        /// overwrites an existing one. Errors are only logged, so the server start still goes
        /// ahead.
        /// </summary>
        public void EnsureSerialFile()
        {
            try
            {
                string serialPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, SERIAL_FILE_NAME);

                if (File.Exists(serialPath))
                {
                    LogManager.WriteTrace("serial already exists");
                    return;
                }

                string serial = Guid.NewGuid().ToString("N");

                File.WriteAllText(serialPath, serial);

                LogManager.WriteInformation($"new serial ({serial}) generated");
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage("Exception while ensuring serial file"));
            }
        }

        /// <summary>
        /// Not synchronized; it reads the flag that the publisher cycle polls.
        /// </summary>
        public bool IsServiceRunning() => m_running;

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RunServer()
        {
            LogManager.WriteTrace($"RunServer");
            // Repeated Enabled commands therefore never start a second child.
            if (m_running)
                return;

            this.EnsureSerialFile();

            // If a previous Start threw, the Process object stays assigned while m_running is
            // false, and it is cleared here before a new one is created.
            if (m_currentProcess != null)
            {
                LogManager.WriteTrace($"Calling StopServer");
                this.StopServer();
            }

            this.m_currentProcess = new Process
            {
                EnableRaisingEvents = true,
                StartInfo =
                {
                    FileName = EXECUTABLE_NAME,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };

            // The handler is attached before Start so that an immediate exit still triggers a
            // restart.
            m_currentProcess.Exited += currentProcess_Exited;

            try
            {
                m_currentProcess.Start();
                // The redirected output and error are read and dropped, so that the child never
                // blocks on a full pipe.
                m_currentProcess.BeginOutputReadLine();
                m_currentProcess.BeginErrorReadLine();
                // If anything above throws, m_running stays false and nothing retries until
                // RunServer is called again.
                this.m_running = true;
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage("Exception while starting server process"));
            }
        }

        public override Task StartAsync(CancellationToken cancellationToken)
        {
            // The child is launched synchronously before the base start, which runs the empty
            // ExecuteAsync.
            RunServer();
            return base.StartAsync(cancellationToken);
        }

        public override Task StopAsync(CancellationToken cancellationToken)
        {
            // The child is stopped before the event fires, so the manager stops only after the
            // process is gone.
            StopServer();

            OnServiceStopped?.Invoke(this, EventArgs.Empty);

            return base.StopAsync(cancellationToken);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void StopServer()
        {
            LogManager.WriteTrace($"Stop Server called");
            if (m_currentProcess != null)
            {
                try
                {
                    // Detached first, so the exit this close causes does not restart the server.
                    m_currentProcess.Exited -= currentProcess_Exited;
                    m_currentProcess.CloseOrThenKill(2000);
                }
                catch (Exception ex)
                {
                    // Failures are logged at trace level only, and the finally clause clears the
                    // reference anyway.
                    LogManager.WriteTrace(ex.GetLogMessage("Exception while killing server process"));
                }
                finally
                {
                    m_currentProcess = null;
                }
            }

            // Cleared even when no process existed, which lets the exit handler's restart proceed.
            this.m_running = false;
        }
    }
}
