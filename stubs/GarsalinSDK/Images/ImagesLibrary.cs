// Stand-in for the vendor SDK's library of shared pictures: the resource names of the pictures and the sizes they are shown at.
using System;

namespace GarsalinSDK.Images
{
    public static class ImagesLibrary
    {
        public static Uri Cloud { get; } = new Uri("Images/Cloud.png", UriKind.Relative);

        public static Uri Local { get; } = new Uri("Images/Local.png", UriKind.Relative);

        public static Uri DeployReceive { get; } = new Uri("Images/DeployReceive.png", UriKind.Relative);

        public static Uri DeploySend { get; } = new Uri("Images/DeploySend.png", UriKind.Relative);

        public const double DeployReceiveSize = 48;

        public const double DeploySendSize = 48;
    }
}
