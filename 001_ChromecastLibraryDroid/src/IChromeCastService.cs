namespace ChromecastLibrary
{
    public partial interface IChromeCastService
    {
    }
}
