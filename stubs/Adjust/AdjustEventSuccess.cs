// Stand-in for the Adjust SDK's AdjustEventSuccess: what the SDK reports when an event was tracked.
using System.Collections.Generic;
using System.Text.Json;

namespace com.adjust.sdk
{
    public class AdjustEventSuccess
    {
        public string Message { get; set; }
        public string Timestamp { get; set; }
        public string Adid { get; set; }
        public string EventToken { get; set; }
        public Dictionary<string, object> JsonResponse { get; set; }

        public string GetJsonResponse()
        {
            return JsonResponse == null ? null : JsonSerializer.Serialize(JsonResponse);
        }
    }
}
