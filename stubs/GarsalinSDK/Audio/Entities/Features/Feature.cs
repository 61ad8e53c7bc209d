// Stand-in for the vendor SDK's feature of the audio system.
using System;

namespace GarsalinSDK.Audio.Entities.Features
{
    /// <summary>A feature added to the audio system.</summary>
    public class Feature
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
