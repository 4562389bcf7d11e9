namespace ChromecastLibrary
{
    public interface IChromeCastService
    {
    }
}
