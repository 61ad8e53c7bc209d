// Stand-in for the vendor SDK's status operation flags: why a status is read or applied.
using System;

namespace GarsalinSDK.Entities
{
    /// <summary>Why a status is read or applied.</summary>
    [Flags]
    public enum StatusOperation
    {
        Save = 1,
        Load = 2,
        Template = 4,
        PreLoad = 8,
        Add = 16,
        Data = 32,
        Import = 64,
        TemplateImport = Import | Template,
        SetProperties = 128,
        Actions = 256,
        All = Data | SetProperties | Actions
    }
}
