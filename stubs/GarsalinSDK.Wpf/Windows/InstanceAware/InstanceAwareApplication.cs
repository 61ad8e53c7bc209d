// Stand-in for the vendor SDK's single-instance WPF application base.
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace GarsalinSDK.Windows.InstanceAware
{
    /// <summary>
    /// A WPF application that runs once per user and application id: a second launch hands its command line to
    /// the running instance, which raises <see cref="StartupNextInstance" />, and then ends.
    /// </summary>
    public class InstanceAwareApplication : Application
    {
        private readonly string m_name;
        private readonly Mutex m_mutex;
        private readonly bool m_isFirstInstance;

        /// <summary>Creates the application for the given application id.</summary>
        public InstanceAwareApplication(uint applicationId)
        {
            m_name = $"InstanceAware.{applicationId}.{Environment.UserName}";
            m_mutex = new Mutex(true, m_name, out m_isFirstInstance);
        }

        /// <summary>Raised, on the UI thread, when another launch of the application passes its command line.</summary>
        public event EventHandler<StartupNextInstanceEventArgs> StartupNextInstance;

        /// <summary>The first instance listens for later launches; a later launch forwards its arguments and ends.</summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            if (!m_isFirstInstance)
            {
                forwardArguments(e.Args);
                Shutdown(0);
                return;
            }
            Task.Run(listen);
            base.OnStartup(e);
        }

        /// <summary>Releases the single-instance lock.</summary>
        protected override void OnExit(ExitEventArgs e)
        {
            if (m_isFirstInstance)
                m_mutex.ReleaseMutex();
            base.OnExit(e);
        }

        private void forwardArguments(string[] args)
        {
            try
            {
                using var client = new NamedPipeClientStream(".", m_name, PipeDirection.Out);
                client.Connect(2000);
                using var writer = new StreamWriter(client);
                writer.Write(string.Join("\0", args));
            }
            catch (Exception)
            {
                // The running instance did not answer; the arguments are dropped.
            }
        }

        private async Task listen()
        {
            while (true)
            {
                string text;
                using (var server = new NamedPipeServerStream(m_name, PipeDirection.In))
                {
                    await server.WaitForConnectionAsync();
                    using var reader = new StreamReader(server);
                    text = await reader.ReadToEndAsync();
                }
                var args = text.Length == 0 ? Array.Empty<string>() : text.Split('\0');
                _ = Dispatcher.BeginInvoke(() => StartupNextInstance?.Invoke(this, new StartupNextInstanceEventArgs(args)));
            }
        }
    }
}
