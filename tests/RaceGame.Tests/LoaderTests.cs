/*
 * Boots the resource loader and the config tables against the shipped Assets and a fresh
 * persistent folder, running StandInLoop frames until async chains set their flags. The first test
 * loads every IConfig table and the game config the way the boot does, and checks that a path that
 * was not shipped gives null and an error on stderr. The second test writes a cache with its own
 * PackConfig, then checks that the cached file wins, that other files come from the shipped pack,
 * and that LoadAll still completes with a malformed table and a missing bundle.
 */
using System;
using System.IO;
using System.Linq;
using AlnoLor;
using UnityEngine;
using Xunit;

namespace RaceGame.Tests
{
    // The resource loader on the shipped data.
    public class LoaderTests
    {
        [Fact]
        public void LoadsEveryTableAndTheGameConfigAsTheBootDoes()
        {
            StandInLoop.Reset();
            Application.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), Path.Combine(Path.GetTempPath(), "loader-" + Guid.NewGuid()));
            // Stderr is captured so the missing-file message can be checked; the finally block
            // puts the real stream back.
            var stderr = Console.Error;
            var errors = new StringWriter();
            Console.SetError(errors);
            try
            {
                bool loaded = false, done = false;
                GameConfigData game = null;
                TextAsset missing = null;
                // An async lambda stored as an Action runs until its first await and then returns;
                // the flags show how far it got while frames are run.
                Action boot = async () =>
                {
                    await LTRes.Init();
                    await LTRes.instance.Init(); // on this test's paths, whichever test made the loader
                    ConfigManager.instance.AutoAddNeedConfig();
                    ConfigManager.instance.LoadAll(() => loaded = true);
                    game = await LTRes.instance.LoadData<GameConfigData>("Assets/_data/config/game_config.asset");
                    missing = await LTRes.instance.LoadData<TextAsset>("Assets/_data/config/NotShipped.json");
                    done = true;
                };
                boot();
                // Runs up to 600 frames, until both the table load and the direct loads have
                // finished.
                for (int i = 0; i < 600 && !(loaded && done); i++)
                    StandInLoop.RunFrame();

                // The captured stderr text becomes the failure message, so a timeout shows what
                // went wrong.
                Assert.True(loaded && done, errors.ToString());
                var tables = typeof(GameConfigData).Assembly.GetTypes().Where(t => typeof(IConfig).IsAssignableFrom(t) && t.IsClass).ToList();
                // Counts the concrete classes in the game assembly that implement IConfig.
                Assert.Equal(14, tables.Count);
                foreach (var t in tables)
                    Assert.NotNull(typeof(ConfigManager).GetMethod("GetConfig").MakeGenericMethod(t).Invoke(ConfigManager.instance, null));
                Assert.True(ConfigManager.instance.GetConfig<CarConfigConfig>().GetConfigById(1).add_speed_default > 0);
                Assert.NotEmpty(game.playerList);
                Assert.True(game.hitGroundJump.length > 1);
                Assert.Null(missing);
                Assert.Contains("NotShipped.json", errors.ToString());
            }
            finally
            {
                Console.SetError(stderr);
            }
        }

        [Fact]
        public void AHotUpdatedCopyInTheCacheWinsAndABadTableDoesNotStopTheBoot()
        {
            StandInLoop.Reset();
            // The cache lives under persistent + "/data/Android/".
            string persistent = Path.Combine(Path.GetTempPath(), "loader-" + Guid.NewGuid()), cache = persistent + "/data/Android/";
            Application.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), persistent);
            Directory.CreateDirectory(cache + "Assets/_data/config");
            File.WriteAllText(cache + "Assets/_data/config/CarConfig.json", "cached");
            // Single quotes become double quotes to make valid JSON. The first entry points
            // CarConfig at the cached file; the second points ItemConfig at a bundle that does not
            // exist.
            File.WriteAllText(cache + "PackConfig.bin", ("{'version':'1.0.1','packList':[{'assetPath':'Assets/_data/config/CarConfig.json','bundlePath':'Assets/_data/config/CarConfig.json','md5':'','size':6},"
                + "{'assetPath':'Assets/_data/config/ItemConfig.json','bundlePath':'Assets/_data/config/Gone.json','md5':'','size':6}]}").Replace('\'', '"'));
            // A separate LTRes_Runtime is built directly, so this part does not depend on
            // LTRes.instance.
            var res = new AlnoLor.Res.LTRes_Runtime();
            TextAsset car = null, ai = null;
            Action load = async () =>
            {
                await res.Init();
                car = await res.LoadData<TextAsset>("Assets/_data/config/CarConfig.json");
                ai = await res.LoadData<TextAsset>("Assets/_data/config/AiConfig.json");
            };
            load();
            // Loops until ai is set, because it is the last load in the chain.
            for (int i = 0; i < 60 && ai == null; i++)
                StandInLoop.RunFrame();
            Assert.Equal("cached", car.text);
            Assert.Contains("dataList", ai.text); // the others still come from the shipped pack

            // A boot on this cache: a malformed table and one whose bundle is gone are counted off, and LoadAll goes on.
            bool loaded = false;
            Action boot = async () =>
            {
                await LTRes.Init();
                await LTRes.instance.Init();
                // CarConfig's cached text "cached" is not a table, and ItemConfig's bundle is
                // missing.
                ConfigManager.instance.AddNeedLoadConfig<CarConfigConfig>();
                ConfigManager.instance.AddNeedLoadConfig<ItemConfigConfig>();
                ConfigManager.instance.LoadAll(() => loaded = true);
            };
            boot();
            for (int i = 0; i < 60 && !loaded; i++)
                StandInLoop.RunFrame();
            Assert.True(loaded);
            Directory.Delete(persistent, true);
        }
    }
}
