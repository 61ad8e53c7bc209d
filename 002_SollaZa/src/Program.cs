/*
 * Runs as a Windows service that keeps a child server process alive through a hosted service and
 * exposes it over the SDK's replier and publisher endpoints. Main sets the version type and file
 * logging from marker files next to the executable, then creates the manager and calls Run. Run
 * builds the host, takes the hosted SollaZa instance from it, subscribes to its stop event, starts
 * the manager's messaging, and then blocks in the host. EnableServer commands start or stop the
 * child process, and each publisher cycle reports whether it is running. When the hosted service
 * stops, its event stops the manager as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.EventLog;
using SollaZaCommon;
using SollaZaCommon.Communication.Command.Server;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Extensions;
using GarsalinSDK.Services.Enums;
using GarsalinSDK.Services.Interfaces;
using GarsalinSDK.Services.Messages;
using GarsalinSDK.Versioning;

namespace SollaZa
{
    internal class GarsalinArmoniaPlusManager : GarsalinSDK.Services.BaseServiceServerManager
    {
        private const string LOG_FILE_NAME = "general.log";
        private const string LOG_FOLDER = "Logs";
        /// <summary>
        /// Holds the one manager that Main creates, so it stays referenced while Run blocks.
        /// </summary>
        private static GarsalinArmoniaPlusManager m_instance;
        /// <summary>
        /// Stays null until Run resolves the hosted service, which is why the command handler and
        /// the publisher both allow for null.
        /// </summary>
        private SollaZa? m_sollaZa;

        public GarsalinArmoniaPlusManager()
            : base(ServiceHelper.GetReplierEndpoint(), ServiceHelper.GetPublisherEndpoint(), 1000, 1000)
        {
            // Incoming EnableServer commands are routed to the enable/disable handler.
            this.RegisterCommandHandler<EnableServer>(MessageTags.EnableServer, this.HandleEnableServerMessage);
        }

        /// <summary>
        /// Raised from SollaZa.StopAsync after the child process has been stopped, so the manager's
        /// messaging ends together with the host.
        /// </summary>
        private void m_sollaZa_OnServiceStopped(object? sender, EventArgs e)
        {
            LogManager.WriteTrace("on service stopped");
            this.Stop();
        }

        private static void Main(string[] args)
        {
            // get Base Directory path
            string currentDirectory = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) ?? string.Empty;

            // With the RC marker present the version type is RC; otherwise it is the enum's
            // default value.
            if (File.Exists(Path.Combine(currentDirectory, "_service_rc.bin")))
            {
                VersionHandler.Type = VersionType.RC;
            }
            else
            {
                VersionHandler.Type = default;
            }

            string folder = Path.Combine(currentDirectory, LOG_FOLDER);
            LogMessageFilter filter = LogMessageFilter.DEFAULT;

            // These marker files are checked next to the executable, as the working directory of a
            // service is the system folder, and each one adds its flag to the filter.
            if (File.Exists(Path.Combine(currentDirectory, "enableNetworkTraceLogs.bin")))
                filter |= LogMessageFilter.NETWORK_TRACE;

            if (File.Exists(Path.Combine(currentDirectory, "enableDeepLogs.bin")))
                filter |= LogMessageFilter.DEEP_LOG;

            // When logging is already configured, the text writer is added to the existing writer
            // manager and the filter built above is not set as its global filter.
            if (!LogManager.IsConfigured)
            {
                LogWriterManager writerManager = new LogWriterManager()
                {
                    GlobalFilter = filter,
                };
                writerManager.RegisterTextFileWriter(folder, LOG_FILE_NAME, 5000000);
                LogManager.Configure(writerManager);
            }
            else
            {
                LogManager.WriterManager.RegisterTextFileWriter(folder, LOG_FILE_NAME, 5000000);
            }

            LogManager.WriteInformation($"Enabled logs: {filter}");

            LogManager.WriteInformation($"running on path -> {currentDirectory}");

            // Run does not return until the host shuts down.
            m_instance = new GarsalinArmoniaPlusManager();
            m_instance.Run(args);
        }

        /// <summary>
        /// Always replies with an empty message. A request without Param, or one that arrives
        /// before Run has set m_sollaZa, changes nothing; Enabled starts the server, and any other
        /// status stops it.
        /// </summary>
        protected IServiceMessage HandleEnableServerMessage(EnableServer message)
        {
            if (message.Param == null || m_sollaZa == null)
                return new EmptyServiceMessage();

            if (message.Param.Value == EnableStatus.Enabled)
                m_sollaZa.RunServer();
            else
                m_sollaZa.StopServer();

            return new EmptyServiceMessage();
        }

        /// <summary>
        /// The status comes first, then the base messages. It reads Disabled both when the server
        /// is stopped and when no service has been resolved yet, and it is computed only when the
        /// sequence is enumerated.
        /// </summary>
        protected override IEnumerable<IServiceMessage> OnPublisherCycle()
        {
            SollaZaCommon.Communication.Event.Server.ServerStatus serverStatus = new SollaZaCommon.Communication.Event.Server.ServerStatus();
            serverStatus.Param = (this.m_sollaZa?.IsServiceRunning() ?? false) ? EnableStatus.Enabled : EnableStatus.Disabled;
            yield return serverStatus;

            foreach (var item in base.OnPublisherCycle())
            {
                yield return item;
            }
        }

        /// <summary>
        /// The event log provider gets only Information and above, SollaZa is registered as the
        /// hosted service, and the host runs with the Windows service lifetime.
        /// </summary>
        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureLogging(options =>
                {
                    options.AddFilter<EventLogLoggerProvider>(level => level >= LogLevel.Information);
                })
                .ConfigureServices(services =>
                {
                    services.AddHostedService<SollaZa>()
                        .Configure<EventLogSettings>(config =>
                    {
                        config.LogName = "Garsalin ArmoniaPlus Service";
                        config.SourceName = "Garsalin ArmoniaPlus Service Source";
                    });
                })
                .UseWindowsService();

        public void Run(string[] args)
        {
            LogManager.WriteTrace("init service");
            var host = CreateHostBuilder(args).Build();
            // The cast assumes the resolved hosted service is the SollaZa registered above. If it
            // is missing, startup fails here.
            this.m_sollaZa = (SollaZa?)host.Services.GetService(typeof(IHostedService)) ?? throw new Exception("Initialization failed");
            // This is subscribed before the host runs, so a stop during host start-up still stops
            // the manager.
            this.m_sollaZa.OnServiceStopped += m_sollaZa_OnServiceStopped;

            // Messaging starts before host.Run, which starts the hosted service and therefore the
            // child server.
            this.Start();

            LogManager.WriteTrace("running service");
            // Blocks until the host shuts down, and StopAsync runs on that path.
            host.Run();
        }
    }
}
