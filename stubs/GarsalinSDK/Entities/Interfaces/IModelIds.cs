// Stand-in for the vendor SDK's contracts of models derived from other models.
namespace GarsalinSDK.Entities.Interfaces
{
    public interface IProvideBaseModelId
    {
        string BaseModelId { get; }
    }

    public interface IProvideOriginalModelId
    {
        string OriginalModelId { get; }
    }
}
