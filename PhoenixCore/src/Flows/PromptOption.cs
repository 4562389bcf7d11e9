using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// A prompt choice, with the stock option lists.
    /// </summary>
    public partial class PromptOption : IPromptOption
    {
        public int Index { get; set; }

        public string Prompt { get; set; }

        public IFormattedText FormattedPrompt { get; set; }

        public PromptStyle Style { get; set; }

        public bool Selected { get; set; }

        /// <summary>
        /// A single positive "OK" at index 0.
        /// </summary>
        public static List<IPromptOption> OkList()
        {
            return new List<IPromptOption>
            {
                new PromptOption { Index = 0, Prompt = "OK", Style = PromptStyle.Positive }
            };
        }

        /// <summary>
        /// "Yes" at index 0 and "No" at index 1.
        /// </summary>
        public static List<IPromptOption> YesNoOptionList()
        {
            return new List<IPromptOption>
            {
                new PromptOption { Index = 0, Prompt = "Yes", Style = PromptStyle.Positive },
                new PromptOption { Index = 1, Prompt = "No", Style = PromptStyle.Negative }
            };
        }

        public override string ToString()
        {
            return FormattedPrompt != null ? FormattedPrompt.ToString() : Prompt;
        }
    }

    /// <summary>
    /// A prompt choice that carries the object it stands for.
    /// </summary>
    public partial class PromptOption<T> : PromptOption
    {
        public T Identifier { get; set; }
    }
}
