// Stand-in for the game server behind AlnoLor.Net.LTSimpleClient: the same frames on loopback,
// accounts kept in memory.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AlnoLor;
using AlnoLor.Net;

namespace GameServer
{
    public sealed class LTGameServer
    {
        private class Account
        {
            public string password;

            public ulong guid;
        }

        private readonly TcpListener _listener;

        private readonly List<Socket> _clients = new List<Socket>();

        // Accounts by name, guest players by unique id.
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();

        private readonly Dictionary<string, ulong> _guests = new Dictionary<string, ulong>();

        private ulong _nextGuid = 10001;

        /// <summary>
        /// The port listened on; port 0 asks for a free one, read back here after Start.
        /// </summary>
        public int port { get; private set; }

        public LTGameServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            _listener.Start();
            port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(_AcceptAction) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops listening and closes every connection, so clients see the server go away.
        /// </summary>
        public void Stop()
        {
            _listener.Stop();
            lock (_clients)
            {
                foreach (Socket client in _clients)
                {
                    client.Close();
                }
                _clients.Clear();
            }
        }

        private void _AcceptAction()
        {
            while (true)
            {
                Socket client;
                try
                {
                    client = _listener.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                lock (_clients)
                {
                    _clients.Add(client);
                }
                new Thread(() => _ClientAction(client)) { IsBackground = true }.Start();
            }
        }

        private void _ClientAction(Socket client)
        {
            Log("client connected: " + client.RemoteEndPoint);
            byte[] head = new byte[4];
            try
            {
                // Each frame: its length (counting the 4 length bytes), then id and message.
                while (_ReceiveAll(client, head, 0, 4))
                {
                    int length = BitConverter.ToInt32(head, 0);
                    if (length < LTNetData.HeadSize || length > 1 << 20)
                    {
                        Log("bad frame length " + length);
                        break;
                    }
                    byte[] frame = new byte[length];
                    Buffer.BlockCopy(head, 0, frame, 0, 4);
                    if (!_ReceiveAll(client, frame, 4, length - 4))
                    {
                        break;
                    }
                    LTNetData reply = _Handle(LTNetData.FromBytes(frame, 0, length));
                    if (reply.length != 0)
                    {
                        client.Send(reply.GetBytes());
                    }
                }
            }
            catch (Exception ex)
            {
                Log("connection error: " + ex.Message);
            }
            lock (_clients)
            {
                _clients.Remove(client);
            }
            client.Close();
            Log("client gone");
        }

        private static bool _ReceiveAll(Socket client, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int received = client.Receive(buffer, offset, count, SocketFlags.None);
                if (received == 0)
                {
                    return false;
                }
                offset += received;
                count -= received;
            }
            return true;
        }

        /// <summary>
        /// Answers one request with the reply of the same id; unknown ids get no reply.
        /// </summary>
        private LTNetData _Handle(LTNetData request)
        {
            Log("recv " + request.msgId);
            lock (_accounts)
            {
                switch (request.msgId)
                {
                    case 999:
                        return new C999().ToNetData(999);
                    case 1000:
                        {
                            string uniqId = C1000.Parser.ParseFrom(request.msgData).UninId;
                            if (uniqId.Length == 0)
                            {
                                return new S1001 { Result = ELoginResult.NoAccount }.ToNetData(1001);
                            }
                            if (!_guests.TryGetValue(uniqId, out ulong guid))
                            {
                                guid = _nextGuid++;
                                _guests[uniqId] = guid;
                            }
                            return _LoginReply(guid);
                        }
                    case 1001:
                        {
                            C1001 c1001 = C1001.Parser.ParseFrom(request.msgData);
                            if (!_accounts.TryGetValue(c1001.Account, out Account account))
                            {
                                return new S1001 { Result = ELoginResult.NoAccount }.ToNetData(1001);
                            }
                            if (account.password != c1001.Password)
                            {
                                return new S1001 { Result = ELoginResult.WrongPassword }.ToNetData(1001);
                            }
                            return _LoginReply(account.guid);
                        }
                    case 1002:
                        {
                            C1002 c1002 = C1002.Parser.ParseFrom(request.msgData);
                            if (c1002.Account.Length == 0 || _accounts.ContainsKey(c1002.Account))
                            {
                                return new S1002 { Result = ERegistResult.AccountExists }.ToNetData(1002);
                            }
                            _accounts[c1002.Account] = new Account { password = c1002.Password, guid = _nextGuid++ };
                            return new S1002 { Result = ERegistResult.Success }.ToNetData(1002);
                        }
                    case 1101:
                        {
                            // No fight servers here: every player is out of a fight.
                            C1101 c1101 = C1101.Parser.ParseFrom(request.msgData);
                            return new S1101 { Guid = c1101.Guid, IsInFight = false }.ToNetData(1101);
                        }
                }
            }
            return default(LTNetData);
        }

        private static LTNetData _LoginReply(ulong guid)
        {
            return new S1001 { Result = ELoginResult.Success, Session = Guid.NewGuid().ToString("N"), Guid = guid }.ToNetData(1001);
        }

        private static void Log(string message)
        {
            Console.WriteLine("[GameServer] " + message);
        }
    }
}
