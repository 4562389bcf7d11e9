namespace Phoenix.Core
{
    /// <summary>
    /// Content classification, ordered from least to most restrictive so that ratings and
    /// parental levels compare with &lt; and &gt;. Unknown (also spelt Unknwon, UNKNOWN, Missing)
    /// means no rating was given; NONE is content that is not classified (NC). General is G and
    /// Code15 is MA15+. The short codes also name members: NC is NONE, MA is MA15+ and EX (the
    /// top of the parental levels, one above MA) is AV15+.
    /// </summary>
    public enum ClassificationCategory
    {
        Unknown = 0,
        Unknwon = Unknown,
        UNKNOWN = Unknown,
        Missing = Unknown,
        NONE = 1,
        NC = NONE,
        None = NONE,
        G = 2,
        General = G,
        PG = 3,
        M = 4,
        MA15_PLUS = 5,
        Code15 = MA15_PLUS,
        MA = MA15_PLUS,
        MA15 = MA15_PLUS,
        AV = 6,
        EX = AV,
        AdultVerified = AV,
        R18_PLUS = 7,
        R18 = R18_PLUS,
        // The Play app's names: a programme without a rating, one whose rating is not shown, and R.
        Unclassified = NONE,
        A = NONE,
        NA = NONE,
        R = R18_PLUS,

        // The Go app's badges: P (pre-school, below every other rating) and NoClassification (NC).
        P = -1,
        NoClassification = NONE
    }
}
