using GarsalinSDK.Versioning;
using System.Diagnostics.CodeAnalysis;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Audio.Projects.Status.AudioSystem;
using GarsalinSDK.PrivateSecurity.Serialization;

namespace Armonia.Model
{
	/// <summary>
	/// The V3 format wraps the V2 export output in a V3 container.
	/// </summary>
	public static class AudioSystemV3Manager
	{
		#region Exporting

		/// <summary>
		/// Execute a full export of the current loaded asd file with the given save mode
		/// </summary>
		public static bool ExportAudioSystem(string path, AudioSystemV2Manager.ExportAudioSystemParams parameters, bool isTemplate)
		{
			if (parameters?.AudioSystem == null)
				return false;

			//Common block
			var tempPath = GarsalinSDK.IO.TempManager.GetUniqueTempFileName(".tmp");
			if (!AudioSystemV2Manager.ExportAudioSystem(tempPath, parameters, out var statusInfo, isTemplate))
				return false;
			return AudioSystemV3Helper.CreateAudioSystemStatus(tempPath, path, statusInfo);
		}

		#endregion
	}
}
