// Stand-in for the vendor SDK's contract of an object whose state is saved in projects.
namespace GarsalinSDK.Entities
{
    public interface IStatusAware
    {
        BaseStatus GetStatus(StatusOperation operation = StatusOperation.Save);

        void SetStatus(BaseStatus status, StatusOperation operation);
    }
}
