// Stand-in for the vendor SDK's base status: a saved status node.
namespace GarsalinSDK.Entities
{
    /// <summary>A saved status node.</summary>
    public class BaseStatus
    {
        public string Id { get; set; }

        /// <summary>The named values of the node, other nodes among them.</summary>
        public StatusRegistry Registry { get; set; } = new StatusRegistry();
    }
}
