// Stand-in for the vendor SDK's contract of an entity that checks a state before it is pasted on it.
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Entities.Enums;

namespace GarsalinSDK.Entities
{
    public interface ICheckCanPaste
    {
        CanPasteResult CanPaste(AudioSystemStatusEntity status, IEntityModel statusModel);
    }
}
