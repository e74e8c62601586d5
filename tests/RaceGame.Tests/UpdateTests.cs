/*
 * Tests the startup update check. StartScene builds shipped data at version 1.0.0 and a hand-made
 * logo UI, then adds LTUpdateComponent aimed at a local HTTP folder. The tests run frames until
 * the confirm dialog, the failure text or the game start appears. WriteData builds both the
 * shipped and the remote data: a version file, a PackConfig.bin manifest with each table's md5 and
 * size, and the tables. Serve exposes a folder over HttpListener, Load reads a table back through
 * LTRes to show which copy was used, and StartProbe records whether _OnGameStart ran.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using AlnoLor;
using AlnoLor.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace RaceGame.Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// Table holds [1] when shipped and [2] on the remote, while Other is [] in both, so only
        /// one file differs between the versions.
        /// </summary>
        const string Table = "Assets/_data/config/AiConfig.json", Other = "Assets/_data/config/AiName.json";

        class StartProbe : LTStart
        {
            public bool started;
            protected override void _OnGameStart() { started = true; }
        }

        // A data folder with its version, a manifest of two tables (AiConfig's text given) and the tables.
        static void WriteData(string dir, string version, string table)
        {
            Directory.CreateDirectory(dir + "/Assets/_data/config");
            File.WriteAllText(dir + "/LocalVersion.ver", "{\"version\":\"" + version + "\"}");
            string list = "";
            foreach (var (path, text) in new[] { (Table, table), (Other, "[]") })
            {
                File.WriteAllText(dir + "/" + path, text);
                // md5 is the lowercase hex MD5 of the UTF-8 text. The size uses text.Length, which
                // equals the byte count for the ASCII tables used here; for [2] it is 3.
                string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
                // Entries are joined with commas, so no comma comes before the first one; the
                // doubled braces in the interpolated string produce literal braces.
                list += (list == "" ? "" : ",") + $"{{\"assetPath\":\"{path}\",\"bundlePath\":\"{path}\",\"md5\":\"{md5}\",\"size\":{text.Length}}}";
            }
            File.WriteAllText(dir + "/PackConfig.bin", "{\"version\":\"" + version + "\",\"packList\":[" + list + "]}");
        }

        static int FreePort()
        {
            // Binding to port 0 lets the OS pick a free port, and the listener stops at once;
            // Serve can then use the port, or the tests leave it closed to get an unreachable
            // address.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Serves dir as a static folder on 127.0.0.1 until disposed.
        static HttpListener Serve(string dir, out string url)
        {
            url = "http://127.0.0.1:" + FreePort() + "/";
            var http = new HttpListener();
            http.Prefixes.Add(url);
            http.Start();
            // Requests are handled one at a time on a background task. The decoded URL path is
            // added to dir, so /Assets/_data/config/AiConfig.json maps to the file under dir; a
            // missing file gives 404 with an empty body.
            Task.Run(async () =>
            {
                while (http.IsListening)
                {
                    var ctx = await http.GetContextAsync();
                    string file = dir + WebUtility.UrlDecode(ctx.Request.Url.AbsolutePath);
                    ctx.Response.StatusCode = File.Exists(file) ? 200 : 404;
                    if (File.Exists(file))
                        ctx.Response.OutputStream.Write(File.ReadAllBytes(file));
                    ctx.Response.Close();
                }
            });
            // The trailing slash is needed for the HttpListener prefix but is trimmed from the
            // returned url, because callers add paths that start with /.
            url = url.TrimEnd('/');
            return http;
        }

        static void RunUntil(Func<bool> done)
        {
            // The limit is 10 s of wall-clock time rather than a frame count, because the HTTP
            // work happens on other threads.
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 10000)
                StandInLoop.RunFrame();
            Assert.True(done());
        }

        static T Node<T>(string name, Transform parent) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        // The start scene on shipped data at version 1.0.0, with the update component pointed at url.
        static StartProbe StartScene(string url)
        {
            StandInLoop.Reset();
            string root = Path.Combine(Path.GetTempPath(), "rg-update-" + Guid.NewGuid().ToString("N"));
            // Shipped data goes under StreamingAssets/data/Android at version 1.0.0, with AiConfig
            // holding [1].
            WriteData(root + "/Assets/StreamingAssets/data/Android", "1.0.0", "[1]");
            Application.SetPaths(root + "/Assets", root + "/save");
            LTRes.Init().Wait();
            LTRes.instance.Init().Wait();
            // The logo UI is built node by node. The confirm dialog starts inactive, so the tests
            // can wait for it to become active.
            var uiRoot = Node<UIRoot>("UIRoot", null);
            var logo = Node<UILogo>("ui_logo", uiRoot.transform);
            logo.progress_load = Node<LTProgress>("progress_load", logo.transform);
            logo.progress_load.fillImage = Node<Image>("fill", logo.progress_load.transform);
            logo.text_load = Node<Text>("text_load", logo.transform);
            logo.confirmDialog = new GameObject("confirmDialog");
            logo.confirmDialog.SetActive(false);
            logo.confirm_text = Node<Text>("confirm_text", logo.confirmDialog.transform);
            logo.btn_confirm = Node<Button>("btn_confirm", logo.confirmDialog.transform);
            logo.btn_cancel = Node<Button>("btn_cancel", logo.confirmDialog.transform);
            var main = new GameObject("MainStart");
            var start = main.AddComponent<StartProbe>();
            var update = main.AddComponent<LTUpdateComponent>();
            update.enableUpdate = true;
            update.updateUrl = url;
            return start;
        }

        static string Load(string path)
        {
            var t = LTRes.instance.LoadData<TextAsset>(path);
            // The load is async, so frames run until it completes; if no asset comes back, the
            // result is null text.
            RunUntil(() => t.IsCompleted);
            return t.Result?.text;
        }

        [Fact]
        public void NewerVersionWithOneChangedTableIsDownloadedAndLoaded()
        {
            string remote = Path.Combine(Path.GetTempPath(), "rg-remote-" + Guid.NewGuid().ToString("N"));
            WriteData(remote, "1.0.1", "[2]");
            using (Serve(remote, out string url))
            {
                var start = StartScene(url);
                RunUntil(() => UILogo.instance.confirmDialog.activeSelf);
                // The prompt counts one file, because Other's md5 matches, and reports the 3-byte
                // table as 1kb.
                Assert.StartsWith("检测到需要更新1个文件,共1kb", UILogo.instance.confirm_text.text);
                Assert.False(start.started);
                StandInPointer.Click(UILogo.instance.btn_confirm.gameObject);
                RunUntil(() => start.started);
                Assert.Equal("正在更新1/1", UILogo.instance.text_load.text);
                Assert.Equal("[2]", Load(Table));
                Assert.Equal("[]", Load(Other));
                // After the update, the cache's version file holds the remote version.
                Assert.Contains("1.0.1", File.ReadAllText(LTRes.Config.cacheConfigPath + "/LocalVersion.ver"));
            }
        }

        [Fact]
        public void CancelQuitsAndAFailedDownloadShowsTheFailure()
        {
            string remote = Path.Combine(Path.GetTempPath(), "rg-remote-" + Guid.NewGuid().ToString("N"));
            WriteData(remote, "1.0.1", "[2]");
            using (Serve(remote, out string url))
            {
                var start = StartScene(url);
                RunUntil(() => UILogo.instance.confirmDialog.activeSelf);
                StandInPointer.Click(UILogo.instance.btn_cancel.gameObject);
                // Cancelling makes the application quit, which the test checks through
                // Application.isPlaying.
                Assert.False(Application.isPlaying);

                start = StartScene(url);
                RunUntil(() => UILogo.instance.confirmDialog.activeSelf);
                // The remote table is deleted after the prompt appears, so the version check
                // passes but the download gets a 404. No cache manifest may be written after that
                // failure.
                File.Delete(remote + "/" + Table);
                StandInPointer.Click(UILogo.instance.btn_confirm.gameObject);
                RunUntil(() => UILogo.instance.text_load.text == "更新失败,请手动重启游戏(临时)");
                Assert.False(start.started);
                Assert.False(File.Exists(LTRes.Config.cacheConfigPath + "/PackConfig.bin"));
            }
        }

        [Fact]
        public void UnreachableAddressShowsTheFailure()
        {
            // FreePort returns a port with no listener, so the version request fails at once.
            var start = StartScene("http://127.0.0.1:" + FreePort());
            RunUntil(() => UILogo.instance.text_load.text == "更新失败,请手动重启游戏(临时)");
            // The extra half second checks that neither the game start nor the dialog appears
            // later.
            StandInLoop.RunFor(0.5f);
            Assert.False(start.started);
            Assert.False(UILogo.instance.confirmDialog.activeSelf);
        }

        [Fact]
        public void EqualVersionStartsAtOnce()
        {
            string remote = Path.Combine(Path.GetTempPath(), "rg-remote-" + Guid.NewGuid().ToString("N"));
            // The remote version equals the shipped one but its table differs. Shipped [1] is
            // still read, so only the version decides whether an update runs.
            WriteData(remote, "1.0.0", "[2]");
            using (Serve(remote, out string url))
            {
                var start = StartScene(url);
                RunUntil(() => start.started);
                Assert.False(UILogo.instance.confirmDialog.activeSelf);
                Assert.Equal("[1]", Load(Table));
            }
        }

        [Fact]
        public void WebRequestHelperGivesNullOnAMissingAddress()
        {
            StandInLoop.Reset();
            string dir = Path.Combine(Path.GetTempPath(), "rg-remote-" + Guid.NewGuid().ToString("N"));
            WriteData(dir, "1.0.0", "[1]");
            using (Serve(dir, out string url))
            {
                var found = WebRequestHelper.DownloadStr(url + "/LocalVersion.ver");
                var missing = WebRequestHelper.DownloadBytes(url + "/nothing.json");
                // Three requests cover the cases: a file that exists, a 404 on a running server,
                // and a port with nothing listening; both failures give null.
                var closed = WebRequestHelper.DownloadBytes("http://127.0.0.1:" + FreePort() + "/LocalVersion.ver");
                RunUntil(() => found.IsCompleted && missing.IsCompleted && closed.IsCompleted);
                Assert.Equal("{\"version\":\"1.0.0\"}", found.Result);
                Assert.Null(missing.Result);
                Assert.Null(closed.Result);
            }
        }
    }
}
