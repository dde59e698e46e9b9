using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PRIRONOR.SDS.Client.Imp
{
    /// <summary>
    /// Reads JSON response bodies.
    /// </summary>
    internal static class JsonDeserializationHelper
    {
        /// <summary>
        /// The problem body of the response, or null when the body is empty.
        /// </summary>
        public static async Task<ProblemDetails> GetProblemDetailsFromResponse(HttpResponseMessage response)
        {
            string json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            return JsonConvert.DeserializeObject<ProblemDetails>(json);
        }

        /// <summary>
        /// The body as a dynamic JSON object, or null when the body is empty.
        /// </summary>
        public static async Task<dynamic> DeserializeDynamic(HttpResponseMessage response)
        {
            string json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(json) ? null : JObject.Parse(json);
        }

        /// <summary>
        /// The "documentId" and "revision" members of a conflict's problem body; each is null when
        /// missing.
        /// </summary>
        public static async Task<(string documentId, uint? revision)> GetDocumentIdAndRevisionFromProblemResponse(HttpResponseMessage response)
        {
            JObject problem = await DeserializeDynamic(response).ConfigureAwait(false);
            return ((string)problem?["documentId"], (uint?)problem?["revision"]);
        }
    }
}
