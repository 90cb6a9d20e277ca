// Stand-in for the Adjust SDK's AdjustEventFailure: what the SDK reports when an event failed to be tracked.
using System.Collections.Generic;
using System.Text.Json;

namespace com.adjust.sdk
{
    public class AdjustEventFailure
    {
        public string Message { get; set; }
        public string Timestamp { get; set; }
        public string Adid { get; set; }
        public string EventToken { get; set; }
        public bool WillRetry { get; set; }
        public Dictionary<string, object> JsonResponse { get; set; }

        public string GetJsonResponse()
        {
            return JsonResponse == null ? null : JsonSerializer.Serialize(JsonResponse);
        }
    }
}
