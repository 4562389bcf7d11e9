namespace Phoenix.Core
{
    /// <summary>
    /// The product an app build belongs to. Code switches on it where products behave
    /// differently (kids mode, free-to-air, mobile video quality defaults).
    /// </summary>
    public enum ProductType
    {
        GO2 = 0,
        Mobile,
        Play,
        KIDS,
        FTA,
        Online,
        MyZenvimex,
        SkyGo,
        BIG_ZENVIMEX,
        Play2
    }
}
