// Stand-in for the vendor SDK's entity model manager: the models entities are created from. Plain stand-in.
namespace GarsalinSDK.Entities
{
    /// <summary>Holds the models entities are created from.</summary>
    public class EntityModelManager
    {
        /// <summary>The model with <paramref name="uniqueId"/>; none is installed in this stand-in, so null.</summary>
        public IEntityModel GetModel(string uniqueId) => null;

        public bool TryGetModel(string uniqueId, out IEntityModel model)
        {
            model = GetModel(uniqueId);
            return model != null;
        }

        /// <summary>The base of the custom model <paramref name="uniqueId"/>; none is installed, so false.</summary>
        public bool TryGetCustomModelBase(string uniqueId, ref IEntityModel model) => false;
    }
}
