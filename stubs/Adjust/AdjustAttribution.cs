// Stand-in for the Adjust SDK's AdjustAttribution: the attribution data handed to the attribution-changed callback.
namespace com.adjust.sdk
{
    public class AdjustAttribution
    {
        public string adid { get; set; }
        public string network { get; set; }
        public string adgroup { get; set; }
        public string campaign { get; set; }
        public string creative { get; set; }
        public string clickLabel { get; set; }
        public string trackerName { get; set; }
        public string trackerToken { get; set; }
    }
}
