// Stand-in for the vendor SDK's details of a network interface card.
namespace GarsalinSDK.Network
{
    public class NicDetail
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public bool IsDanteInterface { get; set; }
    }
}
