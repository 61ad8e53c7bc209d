/*
 * Groups audio-system status into keyed dictionaries of entities, remote entities, features and
 * plugins, along with string data and a system-info object fixed at construction. The dictionaries
 * start empty and have no setters, so they can be filled but never replaced.
 */
using System.Collections.Generic;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Audio.Projects.Status;
using GarsalinSDK.Entities;

namespace Armonia.Model {
    public class ArmoniaStatus {
        #region Properties
        public string DanteManagerData { get; set; }

        public Dictionary<string, AudioSystemStatusEntity> Entities { get; } = new();

        public Dictionary<string, BaseStatus> Features { get; } = new();

        public string InstSysDataPath { get; set; }

        [System.Obsolete("This will be removed in .paw4 after the beta phase")]
        public string LayoutData { get; set; }

        public Dictionary<string, BaseStatus> Plugins { get; } = new();

        public Dictionary<string, AudioSystemStatusRemoteEntity> RemoteEntities { get; } = new();

        public AudioSystemInfoStatus SystemInfo { get; }

        #endregion
        #region Constructor

        /// <summary>
        /// SystemInfo is assigned only here, so each instance keeps the object passed in for its
        /// whole life.
        /// </summary>
        public ArmoniaStatus(AudioSystemInfoStatus systemInfo) {
            SystemInfo = systemInfo;
        }

        #endregion
    }
}
