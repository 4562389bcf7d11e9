/*
 * Holds a cast receiver's id, display name and model name, fixed at construction, and formats them
 * for logs as the friendly name followed by the model and the id.
 */
namespace ChromecastLibrary
{
    /// <summary>
    /// A cast receiver on the network.
    /// </summary>
    public class CastDevice
    {
        public CastDevice(string id, string friendlyName, string modelName)
        {
            ID = id;
            FriendlyName = friendlyName;
            ModelName = modelName;
        }

        public string ID { get; private set; }
        public string FriendlyName { get; private set; }
        public string ModelName { get; private set; }

        public override string ToString()
        {
            return string.Format("[CastDevice: {0} ({1}, {2})]", FriendlyName, ModelName, ID);
        }
    }
}
