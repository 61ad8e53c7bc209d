// Stand-in for the vendor SDK's answers to whether a saved state may be pasted on an entity.
namespace GarsalinSDK.Entities.Enums
{
    public enum CanPasteResult
    {
        AllowPaste,
        CannotPasteInvalidTarget,
        CannotOverrideWIP,
        CannotOverrideAssignedToGroup,
        MissingTargetSendChannelToStore_Locked,
        PresetIsLocked,
    }
}
