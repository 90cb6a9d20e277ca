// Stand-in for the Adjust SDK's AdjustSessionFailure: what the SDK reports when a session failed to be tracked.
using System.Collections.Generic;
using System.Text.Json;

namespace com.adjust.sdk
{
    public class AdjustSessionFailure
    {
        public string Message { get; set; }
        public string Timestamp { get; set; }
        public string Adid { get; set; }
        public bool WillRetry { get; set; }
        public Dictionary<string, object> JsonResponse { get; set; }

        public string GetJsonResponse()
        {
            return JsonResponse == null ? null : JsonSerializer.Serialize(JsonResponse);
        }
    }
}
