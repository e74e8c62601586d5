/*
 * Downloads a URL with UnityWebRequest and returns the body as a DownloadHandler, bytes or text.
 * On failure it logs and yields null, or an empty string for text.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace AlnoLor {
    public static class WebRequestHelper {
        public static async Task<byte[]> DownloadBytes(string url) {
            var stream = await GetDownloadHandler(url);
            if (stream == null) return null;
            return stream.data;
        }

        public static async Task<string> DownloadStr(string url) {
            var res = await DownloadBytes(url);
            if (res == null) {
                return "";
            }
            // Bytes are decoded with the platform default encoding, not a fixed one.
            return System.Text.Encoding.Default.GetString(res);
        }

        public static async Task<DownloadHandler> GetDownloadHandler(string url) {
            if (string.IsNullOrEmpty(url)) {
                LTDebug.LogError("传入地址为空");
                return null;
            }
            UnityWebRequest req = UnityWebRequest.Get(url);
            await req.SendWebRequest();

            // Any transport or HTTP error logs the cause and returns null, so callers only get a
            // handler from a successful request.
            if (req.error != null) {
                LTDebug.LogError("地址无法打开:{0}:{1}", url, req.error);
                return null;
            }

            if (req.isNetworkError || req.isHttpError) {
                LTDebug.LogError("服务器状态错误:{0}", req.responseCode);
                return null;
            }
            return req.downloadHandler;
        }
    }
}
