extern alias gameserver;
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AlnoLor;
using AlnoLor.Net;
using Google.Protobuf;
using UnityEngine;
using Xunit;
using LTGameServer = gameserver::GameServer.LTGameServer;

namespace RaceGame.Tests
{
    /// <summary>
    /// LTSimpleClient against the stand-in server (or a raw socket) on loopback. The client hands
    /// replies to the main thread, so the test thread runs frames while it waits.
    /// </summary>
    public class NetTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own client.
        /// </summary>
        readonly LTSimpleClient _client;

        public NetTests()
        {
            StandInLoop.Reset();
            // The client is an app-long singleton hooked into the MonoHelper that Reset destroyed.
            typeof(LTSimpleClient).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // With the field cleared, instance builds a new client on the freshly reset loop.
            _client = LTSimpleClient.instance;
        }

        static bool Until(Func<bool> done)
        {
            // Up to 3000 rounds of one frame plus a 1 ms sleep; the final call reports whether the
            // condition was met in time.
            for (int i = 0; i < 3000 && !done(); i++)
            {
                StandInLoop.RunFrame();
                Thread.Sleep(1);
            }
            return done();
        }

        static T Await<T>(Task<T> task)
        {
            Assert.True(Until(() => task.IsCompleted), "no reply");
            return task.Result;
        }

        [Fact]
        public void ClientRegistersLogsInAndSeesTheServerGo()
        {
            // Port 0 lets the operating system choose a free port; server.port gives the port that
            // was chosen.
            var server = new LTGameServer(0);
            server.Start();
            try
            {
                string reason = null;
                // The callback stores the reason given when the connection is lost; the shutdown
                // check at the end waits for it.
                Assert.True(Await(_client.Connect("127.0.0.1", server.port, r => reason = r)));
                Assert.True(Await(_client.Regist("alice", "secret")));
                // A second registration with the same name is refused.
                Assert.False(Await(_client.Regist("alice", "other")));

                Assert.False(Await(_client.Login("alice", "wrong")));
                Assert.False(_client.isLogin);
                Assert.True(Await(_client.Login("alice", "secret")));
                ulong aliceGuid = _client.guid;
                Assert.True(_client.isLogin && aliceGuid != 0);

                // A login with a device id alone gets a different guid from the named account.
                Assert.True(Await(_client.Login("device-1")));
                ulong guestGuid = _client.guid;
                Assert.NotEqual(aliceGuid, guestGuid);
                // Logging in again with the same device id returns the same guid.
                Assert.True(Await(_client.Login("device-1")));
                Assert.Equal(guestGuid, _client.guid);

                S1101 state = Await(_client.CheckFightState(aliceGuid));
                Assert.Equal(aliceGuid, state.Guid);
                Assert.False(state.IsInFight);

                // A heartbeat goes out after 10 s of game time; the server echoes it.
                int beats = 0;
                _client.RegistMsgHandle(999, data => beats++);
                // Advances game time by 10 seconds so the heartbeat is sent; Until then waits for
                // the echo.
                StandInLoop.RunFor(10f);
                Assert.True(Until(() => beats > 0));

                // Stopping the server must reach the client as a disconnect with a reason.
                server.Stop();
                Assert.True(Until(() => reason != null));
                Assert.False(_client.isConnected);
            }
            finally
            {
                // The cleanup also runs when an assertion fails, so no server or socket is left
                // open.
                server.Stop();
                _client.Disconnect();
            }
        }

        [Fact]
        public void FramesSplitAcrossReadsArriveWhole()
        {
            // Port 0 makes the listener take a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                Assert.True(Await(_client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port)));
                using Socket peer = listener.AcceptSocket();
                // NoDelay turns off Nagle coalescing, so each small send goes out by itself.
                peer.NoDelay = true;
                // Each message is framed with its message id, 1101 and 1002, and the two frames
                // are joined into one buffer.
                byte[] first = new S1101 { Guid = 7, IsInFight = true, FightServerIp = "127.0.0.1", FightServerPort = 7777 }.ToNetData(1101).GetBytes();
                byte[] second = new S1002 { Result = ERegistResult.Success }.ToNetData(1002).GetBytes();
                byte[] bytes = new byte[first.Length + second.Length];
                first.CopyTo(bytes, 0);
                second.CopyTo(bytes, first.Length);
                // Less than a length, then the rest of the first frame with the start of the second.
                foreach (var (from, to) in new[] { (0, 2), (2, first.Length + 3), (first.Length + 3, bytes.Length) })
                {
                    peer.Send(bytes, from, to - from, SocketFlags.None);
                    // The pause makes it likely that each piece arrives in a separate read.
                    Thread.Sleep(50);
                }

                // Waits until both ids have arrived and returns their data in the order the ids
                // were asked for.
                LTNetData[] got = Await(_client.WaitAllMsg(1101, 1002));
                S1101 state = S1101.Parser.ParseFrom(got[0].msgData);
                Assert.Equal((7UL, true, "127.0.0.1", 7777), (state.Guid, state.IsInFight, state.FightServerIp, state.FightServerPort));
                Assert.Equal(ERegistResult.Success, S1002.Parser.ParseFrom(got[1].msgData).Result);
            }
            finally
            {
                _client.Disconnect();
                listener.Stop();
            }
        }
    }
}
