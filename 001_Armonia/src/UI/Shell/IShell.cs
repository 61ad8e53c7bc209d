namespace Armonia.UI.Shell
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Entities.Enums;
    using GarsalinSDK.Audio.Entities;
    using GarsalinSDK.Entities;

    #endregion Using Directives

    /// <summary>
    /// The main window's view model: panes, entity details, options and the remote entities of
    /// the audio system.
    /// </summary>
    public interface IShell : IScreen, IViewAware
    {
        /// <summary>Blurs the shell while a dialog is open over it.</summary>
        bool ShowBlur { get; set; }

        /// <summary>True while the application is locked; editing commands are then disabled.</summary>
        bool LockUserInteraction { get; set; }

        /// <summary>Set while the auto tester runs; the shell then asks nothing.</summary>
        bool IsAutoTestRunning { get; set; }

        /// <summary>The pane currently selected.</summary>
        IShellPane SelectedPane { get; }

        /// <summary>Path of the preview image of the last loaded project.</summary>
        string LastPreviewPath { get; }

        /// <summary>Shows the details of an entity and returns the pane that shows them.</summary>
        IShellPane ShowDetails(IEntity entity);

        /// <summary>Hides the details of an entity.</summary>
        void HideDetails(IEntity entity);

        /// <summary>Whether the details of an entity can be shown.</summary>
        bool CanShowDetails(IEntity entity);

        /// <summary>Whether the details of an entity can be shown from one of its widgets.</summary>
        bool CanShowDetailsFromWidget(IEntity entity);

        /// <summary>Closes the shell, which ends the application.</summary>
        void TryClose();

        /// <summary>Adds the entity of a remote device and links it to the device.</summary>
        void AddAndLink(RemoteEntityWrapper wrapper);

        /// <summary>Adds the entities of remote devices and links them to the devices.</summary>
        void AddAndLink(IEnumerable<RemoteEntityWrapper> wrappers);

        /// <summary>Adds and links every discovered remote device, sorted as given.</summary>
        void AddAndLinkAll(RemoteEntitySortBy sortBy);

        /// <summary>Starts a discovery of the remote devices.</summary>
        void DiscoveryRemoteEntities();

        /// <summary>Removes every entity, unlinking it from its device.</summary>
        void RemoveAndUnlinkAll();

        /// <summary>Opens the options on the group with the given identifier.</summary>
        void ShowOptionsItemGroup(Guid groupId);
    }
}
