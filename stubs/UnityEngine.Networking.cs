// Stand-ins for Unity's button and web request (see UnityEngine.cs).
using System.Collections;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour { }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler { public string text; }

    public class UnityWebRequest
    {
        static readonly HttpClient client = new();
        string url;
        WWWForm form;
        public bool isError;
        public readonly DownloadHandler downloadHandler = new();

        public static UnityWebRequest Post(string url, WWWForm form) => new UnityWebRequest { url = url, form = form };

        public IEnumerator Send()
        {
            var answer = client.PostAsync(url, new FormUrlEncodedContent(form.fields));
            while (!answer.IsCompleted) yield return null;
            // Unlike Unity's isError, which reports only system errors, this also flags a
            // non-success HTTP status.
            isError = !answer.IsCompletedSuccessfully || !answer.Result.IsSuccessStatusCode;
            if (!isError) downloadHandler.text = answer.Result.Content.ReadAsStringAsync().Result;
        }
    }
}
