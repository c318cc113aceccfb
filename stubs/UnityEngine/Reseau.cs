// Stand-in of the game engine (not the real engine): WWW, WWWForm and UnityWebRequest over real HTTP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// WWWForm builds a URL-encoded body, or a multipart body with its own boundary once any binary
    /// field is added. WWW starts its HTTP request as soon as it is constructed. Both WWW and
    /// UnityWebRequest report a failure as a status line or an exception message rather than
    /// throwing.
    /// </summary>
    public sealed class WWWForm
    {
        readonly List<(string nom, byte[] valeur, string fichier, string type)> champs = new List<(string, byte[], string, string)>();
        readonly string frontiere = "frontiere" + Guid.NewGuid().ToString("N");
        bool bBinaire;

        public void AddField(string fieldName, string value) => champs.Add((fieldName, Encoding.UTF8.GetBytes(value), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            bBinaire = true;
            champs.Add((fieldName, contents, fileName, mimeType));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = bBinaire ? "multipart/form-data; boundary=\"" + frontiere + "\"" : "application/x-www-form-urlencoded"
        };

        public byte[] data
        {
            get
            {
                if (!bBinaire)
                    return Encoding.UTF8.GetBytes(string.Join("&", champs.Select(c =>
                        Uri.EscapeDataString(c.nom) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(c.valeur)))));
                var corps = new List<byte>();
                foreach (var c in champs)
                {
                    string entete = "--" + frontiere + "\r\nContent-Disposition: form-data; name=\"" + c.nom + "\""
                        + (c.fichier != null ? "; filename=\"" + c.fichier + "\"\r\nContent-Type: " + c.type : "") + "\r\n\r\n";
                    corps.AddRange(Encoding.UTF8.GetBytes(entete));
                    corps.AddRange(c.valeur);
                    corps.AddRange(Encoding.UTF8.GetBytes("\r\n"));
                }
                corps.AddRange(Encoding.UTF8.GetBytes("--" + frontiere + "--\r\n"));
                return corps.ToArray();
            }
        }
    }

    public class WWW : YieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<(string texte, string erreur)> tache;

        public WWW(string url) => tache = Envoyer(new HttpRequestMessage(HttpMethod.Get, url));
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var requete = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
            foreach (var h in headers)
                if (!requete.Content.Headers.TryAddWithoutValidation(h.Key, h.Value)) requete.Headers.TryAddWithoutValidation(h.Key, h.Value);
            tache = Envoyer(requete);
        }

        internal static async Task<(string, string)> Envoyer(HttpRequestMessage requete)
        {
            try
            {
                using var reponse = await client.SendAsync(requete);
                string texte = await reponse.Content.ReadAsStringAsync();
                return (texte, reponse.IsSuccessStatusCode ? null : (int)reponse.StatusCode + " " + reponse.ReasonPhrase);
            }
            catch (Exception e) { return ("", e.Message); }
        }

        public bool isDone => tache.IsCompleted;
        public string text => tache.Result.texte;
        public string error => tache.Result.erreur;
        /// <summary>
        /// Does nothing here, whereas in Unity disposing a WWW aborts a request that is still in
        /// progress.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler { internal string texte; public string text => texte; }
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        readonly HttpRequestMessage requete;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }

        UnityWebRequest(HttpRequestMessage r) { requete = r; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(new HttpRequestMessage(HttpMethod.Get, uri));
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new HttpRequestMessage(HttpMethod.Post, uri) { Content = new ByteArrayContent(formData.data) };
            foreach (var h in formData.headers) r.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            return new UnityWebRequest(r);
        }

        // Waits for the reply here: the coroutine resumes on the next frame with the result in.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var (texte, erreur) = WWW.Envoyer(requete).Result;
            downloadHandler.texte = texte;
            error = erreur;
            result = erreur == null ? Result.Success : texte == "" ? Result.ConnectionError : Result.ProtocolError;
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose() { }
    }
}
