// Stand-in for the vendor SDK's prompt box options.
using System;
using System.Threading.Tasks;

namespace GarsalinSDK.MVVM.PromptBox
{
    /// <summary>Options of a prompt box: empty values, multi-line text, the initial value and the validation.</summary>
    public class PromptBoxOptions
    {
        /// <summary>Creates the options.</summary>
        public PromptBoxOptions(bool allowEmpty, bool multiline, string initialValue, Func<string, Task<(PromptBoxValidation, string)>> validate)
        {
            AllowEmpty = allowEmpty;
            Multiline = multiline;
            InitialValue = initialValue;
            Validate = validate;
        }

        /// <summary>True when an empty value may be confirmed.</summary>
        public bool AllowEmpty { get; }

        /// <summary>True for multi-line text.</summary>
        public bool Multiline { get; }

        /// <summary>The value shown first.</summary>
        public string InitialValue { get; }

        /// <summary>Checks a value; an invalid value comes with the message to show.</summary>
        public Func<string, Task<(PromptBoxValidation, string)>> Validate { get; }
    }
}
