using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// Styled text as an ordered list of <see cref="FragmentDefinition"/>s.
    /// </summary>
    public partial class ContentDefinition
    {
        public ContentDefinition()
        {
            Fragments = new List<FragmentDefinition>();
        }

        public List<FragmentDefinition> Fragments { get; set; }

        /// <summary>Appends <paramref name="fragment"/> and returns this definition.</summary>
        public ContentDefinition WithFragment(FragmentDefinition fragment)
        {
            if (fragment != null)
            {
                Fragments.Add(fragment);
            }

            return this;
        }
    }
}
