// Stand-in for UnityEngine's WWW and WWWForm: the request is posted at once through HttpClient; a
// coroutine that yields it goes on in the next frame.
using System;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
    }

    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url, WWWForm form)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    HttpResponseMessage response = client.PostAsync(url, new ByteArrayContent(new byte[0])).Result;
                    text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception ex)
            {
                text = "";
                error = ex.GetBaseException().Message;
            }
        }
    }
}
