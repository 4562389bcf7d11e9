namespace Phoenix.Core
{
    /// <summary>
    /// The device's form factor. Phone, PHONE, Handset, FormFactorHandset and Mobile are
    /// spellings of the same handset value.
    /// </summary>
    public enum FormFactor
    {
        Unknown = 0,
        Handset = 1,
        Phone = Handset,
        PHONE = Handset,
        FormFactorHandset = Handset,
        Mobile = Handset,
        Tablet = 2,
        TV = 3,
        Desktop = 4
    }
}
