/*
 * Keeps one client connection to a background service that can switch a local server on and off,
 * and mirrors that server's state into the installation discovery manager. The single instance is
 * created on the first read of Istance, and its constructor registers the status message handler
 * and then starts the client. Status messages update a cached status only when it changes, and
 * each change enables or disables the local host server in InstSysDiscoveryManager and raises
 * OnStatusChanged. RunServer and StopServer only queue requests, so the cached status and
 * IsServerRunning change only once the service reports back.
 */
namespace Armonia.ServicesManager;

using System;
using System.Diagnostics.CodeAnalysis;
using SollaZaCommon;
using SollaZaCommon.Communication.Command.Server;
using SollaZaCommon.Communication.Event.Server;
using SollaZaCommon.Interfaces;
using GarsalinSDK.Adapters;
using GarsalinSDK.Audio.Common.Enums;
using GarsalinSDK.Audio.Common.InstallSys.Discovery;
using GarsalinSDK.MVVM;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.Services;
using GarsalinSDK.Services.Enums;
using GarsalinSDK.Services.Interfaces;
using GarsalinSDK.Services.Messages;
using GarsalinSDK.Services.Procedures;
using GarsalinSDK.Utilities;

public sealed class SollaZaManager : BaseServiceClientManager,
                                                         ISollaZaManager
{
    private static SollaZaManager m_istance;
    private IHostApplication m_host;
    /// <summary>
    /// Null until the first status message arrives. Because null differs from any EnableStatus,
    /// that first message always counts as a change.
    /// </summary>
    private EnableStatus? m_lastServerStatus;

    #region Public Members

    public event EventHandler<EnableStatus> OnStatusChanged;
    #endregion Public Members

    #region Public Properties

    /// <summary>
    /// Created on the first read and returned for every later read.
    /// </summary>
    public static SollaZaManager Istance => m_istance ?? (m_istance = new SollaZaManager());

    #endregion Public Properties

    /// <summary>
    /// Synchronous grey box in order to create the manager and start it.
    /// </summary>
    private SollaZaManager()
        : base(ServiceHelper.GetRequestEndpoint(),
               ServiceHelper.GetSubscriberEndpoint(),
               1000,
               500,
               1000,
               30 * 1000)
    {
        this.RegisterMessageHandler<ServerStatus>(MessageTags.ServerStatus,
                                                  this.handlerServerStatusEvent);
        this.Start();
    }

    private void SollaZaManager_Exit(object sender, ShutdownEventArgs e)
    {
        this.Stop();
    }

    private void handleNewServerStatus(EnableStatus newStatus)
    {
        this.m_lastServerStatus = newStatus;
        this.updateInstSysDiscoveryManager();
        this.OnStatusChanged?.Invoke(this, newStatus);
    }

    #region Event Handlers

    private void handlerServerStatusEvent(ServerStatus message)
    {
        // Repeated messages with the same status are ignored, so OnStatusChanged fires only on
        // transitions; for example, the sequence Enabled, Enabled, Disabled raises it twice.
        if (m_lastServerStatus != message.Param)
        {
            handleNewServerStatus(message.Param);
        }
    }
    #endregion Event Handlers

    private void updateInstSysDiscoveryManager()
    {
        if (m_lastServerStatus is EnableStatus.Enabled)
        {
            InstSysDiscoveryManager.Instance.EnableLocalHostServer();
        }
        else
        {
            InstSysDiscoveryManager.Instance.DisableLocalHostServer();
        }
    }

    #region Override state machine


    /// <inheritdoc />
    protected override void Start()
    {
        // On the first start no status has arrived yet, so the null cache makes this call disable
        // the local host server.
        this.updateInstSysDiscoveryManager();
        base.Start();
    }

    /// <inheritdoc />
    protected override void Stop()
    {
        // Disables the local host server whatever the last status was. The cached status is left
        // as it is, so IsServerRunning keeps its last answer.
        base.Stop();

        InstSysDiscoveryManager.Instance.DisableLocalHostServer();
    }

#endregion

#region Synch methods

    /// <summary>
    /// Accoda un messaggio da inviare al servizio.
    /// </summary>
    public void Send(IServiceMessage data)
    {
        this.Enqueue(data);
    }

    /// <summary>
    /// Questo metodo sincrono si occupa di settare l'hostApplication.
    /// </summary>
    public void SetHostApplication(IHostApplication newHost)
    {
        // Detaches from the previous host before switching, so an old host's Exit no longer stops
        // this manager. newHost must not be null, because its Exit event is subscribed directly.
        if (this.m_host != null)
        {
            this.m_host.Exit -= this.SollaZaManager_Exit;
        }

        this.m_host = newHost;
        this.m_host.Exit += this.SollaZaManager_Exit;
    }

#region Methods

    /// <summary>
    /// Questo metodo sincrono di ritorno booleano mostra lo stato del server.
    /// </summary>
    /// <returns>Bool che mostra se il server è running o non running.</returns>
    public bool IsServerRunning()
    {
        // Returns false both before any status arrives and after a Disabled status.
        return m_lastServerStatus is EnableStatus.Enabled;
    }

    #endregion Methods

#endregion Synch methods

#region Asynch methods

#region Methods

    /// <summary>
    /// Accoda la richiesta di avvio del server.
    /// </summary>
    public void RunServer()
    {
        var enableServer = new EnableServer { Param = EnableStatus.Enabled };
        this.Enqueue(enableServer);
    }

    /// <summary>
    /// Accoda la richiesta di arresto del server.
    /// </summary>
    public void StopServer()
    {
        var enableServer = new EnableServer { Param = EnableStatus.Disabled };
        this.Enqueue(enableServer);
    }

    #endregion Methods

#endregion Asynch methods
}
