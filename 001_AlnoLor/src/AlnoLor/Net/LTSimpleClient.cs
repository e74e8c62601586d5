/*
 * Runs a TCP client for the game server as a lazily created singleton. Connect opens the socket
 * and starts two threads: one frames incoming bytes into LTNetData packets, and one drains an
 * outgoing queue. Each Unity update, driven through MonoHelper, applies queued handler
 * registrations, passes received packets to registered handlers, and keeps each packet briefly in
 * a retained list where WaitOneMsg and WaitAllMsg can claim it. The request methods send a message
 * and then await its reply by id, so the reply must be claimed before it ages out of that list.
 * Disconnect clears isConnected, which ends both threads and the update work.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace AlnoLor.Net
{
	public class LTSimpleClient
	{
		private static LTSimpleClient _instance;

		private Socket _tcpSocket;

		public Action<string> onRemoteDisconnect;

		/// <summary>
		/// Handlers keyed by message id; changed only from the update, through the deferred
		/// registration queues.
		/// </summary>
		private Dictionary<int, List<Action<LTNetData>>> _notifyActions;

		private ConcurrentQueue<LTNetData> _recvQueue;

		/// <summary>
		/// Received packets kept for a few updates so awaiting methods can pick them out by id;
		/// read and changed on the main thread.
		/// </summary>
		private List<SimpleData> _secondList;

		private ConcurrentQueue<LTNetData> _sendQueue;

		/// <summary>
		/// Registrations wait here until the next connected update, so the handler table is not
		/// changed during dispatch.
		/// </summary>
		private Queue<SimpleHandle> _needRegistAction;

		private Queue<SimpleHandle> _needRemoveAction;

		private Thread _recvThread;

		private Thread _sendThread;

		/// <summary>
		/// Time of the last heartbeat; ordinary sends do not reset it.
		/// </summary>
		private float _lastSendTime;

		/// <summary>
		/// Shared heartbeat packet with message id 999, built once.
		/// </summary>
		private static LTNetData _heartBeat = new C999().ToNetData(999);

		public static LTSimpleClient instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new LTSimpleClient();
				}
				return _instance;
			}
		}

		public bool isConnected { get; private set; }

		public bool isLogin { get; set; }

		public ulong guid { get; private set; }

		public string serverIp { get; private set; }

		private LTSimpleClient()
		{
			_recvQueue = new ConcurrentQueue<LTNetData>();
			_secondList = new List<SimpleData>();
			_sendQueue = new ConcurrentQueue<LTNetData>();
			_needRegistAction = new Queue<SimpleHandle>();
			_needRemoveAction = new Queue<SimpleHandle>();
			_notifyActions = new Dictionary<int, List<Action<LTNetData>>>();
			isConnected = false;
			// From here the update runs every frame, but it does nothing until Connect succeeds.
			MonoHelper.instance.AddAction(EActionType.Destory, _OnDestory);
			MonoHelper.instance.AddAction(EActionType.Update, _OnUpdate);
			_lastSendTime = Time.time;
		}

		private void _OnUpdate()
		{
			if (isConnected)
			{
				// Registrations are applied before removals, so a handler that was both added and
				// removed since the last update ends up removed.
				while (_needRegistAction.Count > 0)
				{
					SimpleHandle simpleHandle = _needRegistAction.Dequeue();
					_RegistMsgHandle(simpleHandle.handlId, simpleHandle.handleAction);
				}
				while (_needRemoveAction.Count > 0)
				{
					SimpleHandle simpleHandle = _needRemoveAction.Dequeue();
					_UnRegistMsgHandle(simpleHandle.handlId, simpleHandle.handleAction);
				}
				// The receive thread fills this queue while the update empties it.
				while (_recvQueue.TryDequeue(out LTNetData netData))
				{
					// Handlers run first and the packet is also retained, so one packet can reach
					// both a handler and a waiter.
					_TryNotifyNetData(netData);
					_secondList.Add(new SimpleData(netData));
				}
				// Removing an entry shifts the list left, so i steps back to avoid skipping the
				// next entry.
				for (int i = 0; i < _secondList.Count; i++)
				{
					SimpleData simpleData = _secondList[i];
					simpleData.remainCount--;
					if (simpleData.remainCount < 0)
					{
						_secondList.Remove(simpleData);
						i--;
					}
				}
				// A heartbeat goes out once more than 10 seconds of game time have passed since
				// the previous one.
				if (Time.time - _lastSendTime > 10f)
				{
					_lastSendTime = Time.time;
					SendMsg(_heartBeat);
				}
			}
		}

		private void _TryNotifyNetData(LTNetData netData)
		{
			int msgId = netData.msgId;
			List<Action<LTNetData>> actions = null;
			if (_notifyActions.TryGetValue(msgId, out actions))
			{
				foreach (Action<LTNetData> action in actions)
				{
					action(netData);
				}
			}
		}

		private void _OnDestory()
		{
			Disconnect();
		}

		public async Task<bool> Connect(string host, int port, Action<string> onDisconnect = null)
		{
			serverIp = host;
			// serverIp and the disconnect callback are overwritten even when already connected, in
			// which case false is returned.
			onRemoteDisconnect = onDisconnect;
			if (isConnected)
			{
				return false;
			}
			try
			{
				_tcpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				await _tcpSocket.ConnectAsync(host, port);
			}
			catch (Exception exception)
			{
				Debug.LogError("连接服务器失败");
				Debug.LogException(exception);
				_tcpSocket.Close();
			}
			// After a failed connect, the closed socket reports not connected, so no threads start
			// and false is returned.
			isConnected = _tcpSocket.Connected;
			if (isConnected)
			{
				_recvThread = new Thread(_RecvAction);
				_sendThread = new Thread(_SendAction);
				_recvThread.Start();
				_sendThread.Start();
			}
			return isConnected;
		}

		private async Task<bool> _WaitLoginResult()
		{
			// Both login forms wait for reply id 1001; on success the guid is kept.
			S1001 s1001 = S1001.Parser.ParseFrom((await WaitOneMsg(1001)).msgData);
			if (s1001.Result == ELoginResult.Success)
			{
				isLogin = true;
				guid = s1001.Guid;
				return true;
			}
			isLogin = false;
			return false;
		}

		public async Task<bool> Login(string account, string password)
		{
			C1001 c1001 = new C1001
			{
				Account = account,
				Password = password
			};
			SendMsg(c1001.ToNetData(1001));
			return await _WaitLoginResult();
		}

		public async Task<bool> Login(string uniqId)
		{
			C1000 c1000 = new C1000
			{
				UninId = uniqId
			};
			SendMsg(c1000.ToNetData(1000));
			return await _WaitLoginResult();
		}

		public async Task<bool> Regist(string account, string password)
		{
			C1002 c1002 = new C1002
			{
				Account = account,
				Password = password
			};
			SendMsg(c1002.ToNetData(1002));
			LTNetData netData = await WaitOneMsg(1002);
			if (S1002.Parser.ParseFrom(netData.msgData).Result == ERegistResult.Success)
			{
				return true;
			}
			return false;
		}

		public async Task<S1101> CheckFightState(ulong guid, bool onlyState = false)
		{
			C1101 c1101 = new C1101
			{
				Guid = guid,
				OnlyState = onlyState
			};
			SendMsg(c1101.ToNetData(1101));
			LTNetData netData = await WaitOneMsg(1101);
			return S1101.Parser.ParseFrom(netData.msgData);
		}

		public void Disconnect()
		{
			isLogin = false;
			if (!isConnected)
			{
				return;
			}
			// Clearing the flag first ends the send and receive loops; closing the socket unblocks
			// a pending Receive, whose exception the receive loop then ignores because the flag is
			// already false.
			isConnected = false;
			try
			{
				_tcpSocket.Close();
				_tcpSocket.Dispose();
				_tcpSocket = null;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Polls the queue every 100 ms; a failed send is dropped without a retry.
		/// </summary>
		private void _SendAction()
		{
			while (isConnected)
			{
				if (_sendQueue.TryDequeue(out LTNetData netData))
				{
					byte[] bytes = netData.GetBytes();
					try
					{
						_tcpSocket.Send(bytes);
					}
					catch
					{
					}
				}
				else
				{
					Thread.Sleep(100);
				}
			}
		}

		private void _RecvAction()
		{
			// Holds bytes not yet framed; count says how many are held.
			byte[] buffer = new byte[_tcpSocket.ReceiveBufferSize * 4];
			int count = 0;
			while (isConnected)
			{
				try
				{
					// Reads into the free tail after the held bytes.
					int received = _tcpSocket.Receive(buffer, count, buffer.Length - count, SocketFlags.None);
					count += received;
					// Zero bytes means the peer closed. The callback is handed to LTTimeManager
					// instead of being run on this thread.
					if (received == 0)
					{
						Disconnect();
						LTTimeManager.instance.AddTimerByInt(0, delegate
						{
							onRemoteDisconnect?.Invoke("recv buffer is zero");
						}, 1);
						break;
					}
					if (count < 4)
					{
						continue;
					}
					// Each packet starts with a 4-byte length in machine byte order, and that
					// length counts the header itself. Example: with 10 bytes held and a length of
					// 6, one packet is taken, the last 4 bytes move to the front, and the next
					// length is read from them.
					int packetLength = _ReadPacketLength(buffer);
					while (count >= packetLength)
					{
						LTNetData netData = LTNetData.FromBytes(buffer, 0, packetLength);
						count -= packetLength;
						Buffer.BlockCopy(buffer, packetLength, buffer, 0, count);
						_recvQueue.Enqueue(netData);
						LTDebug.Log("接收到数据包:" + netData.msgId);
						if (count < 4)
						{
							break;
						}
						packetLength = _ReadPacketLength(buffer);
					}
				}
				catch (Exception ex)
				{
					// An exception after a local Disconnect is ignored; the loop then ends because
					// the flag is false.
					if (isConnected)
					{
						Disconnect();
						LTTimeManager.instance.AddTimerByInt(0, delegate
						{
							onRemoteDisconnect?.Invoke(ex.Message);
						}, 1);
						Debug.LogError("连接意外终止");
						Debug.LogException(ex);
					}
				}
			}
		}

		/// <summary>
		/// Lengths below the header size or larger than the buffer throw, and the receive loop
		/// turns that into a disconnect.
		/// </summary>
		private static int _ReadPacketLength(byte[] buffer)
		{
			int length = BitConverter.ToInt32(buffer, 0);
			if (length < 4 || length > buffer.Length)
			{
				throw new Exception("数据包长度无效:" + length);
			}
			return length;
		}

		/// <summary>
		/// Messages sent while disconnected are dropped, not kept for later.
		/// </summary>
		public void SendMsg(LTNetData msg)
		{
			if (isConnected)
			{
				_sendQueue.Enqueue(msg);
			}
		}

		/// <summary>
		/// Takes effect on the next connected update.
		/// </summary>
		public void UnRegistMsgHandle(int msgId, Action<LTNetData> handleAction)
		{
			_needRemoveAction.Enqueue(new SimpleHandle(msgId, handleAction));
		}

		private void _UnRegistMsgHandle(int msgId, Action<LTNetData> handleAction)
		{
			List<Action<LTNetData>> actions = null;
			if (_notifyActions.TryGetValue(msgId, out actions) && actions.Contains(handleAction))
			{
				actions.Remove(handleAction);
				if (actions.Count == 0)
				{
					_notifyActions.Remove(msgId);
				}
			}
		}

		public void RegistMsgHandle(int msgId, Action<LTNetData> handleAction)
		{
			_needRegistAction.Enqueue(new SimpleHandle(msgId, handleAction));
		}

		private void _RegistMsgHandle(int msgId, Action<LTNetData> handleAction)
		{
			if (_notifyActions.TryGetValue(msgId, out var actions))
			{
				if (actions.Contains(handleAction))
				{
					// This throws inside the update, not in the public RegistMsgHandle call.
					throw new Exception("重复注册处理函数");
				}
				actions.Add(handleAction);
			}
			else
			{
				actions = new List<Action<LTNetData>>();
				actions.Add(handleAction);
				_notifyActions[msgId] = actions;
			}
		}

		/// <summary>
		/// With no ids, returns the oldest retained packet. With ids, returns the first retained
		/// packet whose id is listed and logs each non-matching packet it scans past. Checks once
		/// per frame and throws once the connection is gone.
		/// </summary>
		public async Task<LTNetData> WaitOneMsg(params int[] waitMsgId)
		{
			if (waitMsgId == null || waitMsgId.Length == 0)
			{
				while (isConnected)
				{
					if (_secondList.Count != 0)
					{
						SimpleData firstData = _secondList[0];
						_secondList.Remove(firstData);
						return firstData.netData;
					}
					await Awaiters.NextFrame;
				}
			}
			while (isConnected)
			{
				if (_secondList.Count == 0)
				{
					await Awaiters.NextFrame;
					continue;
				}
				for (int i = 0; i < _secondList.Count; i++)
				{
					SimpleData simpleData = _secondList[i];
					if (IntEx.Contains(waitMsgId, simpleData.netData.msgId))
					{
						_secondList.Remove(simpleData);
						return simpleData.netData;
					}
					LTDebug.Log("未处理消息ID:" + simpleData.netData.msgId);
				}
				await Awaiters.NextFrame;
			}
			throw new Exception("异常:未接收到指定消息id");
		}

		/// <summary>
		/// Fills results in the same order as the ids and returns once every slot has a non-zero
		/// length. Packets already claimed stay removed if the connection drops and the method
		/// throws.
		/// </summary>
		public async Task<LTNetData[]> WaitAllMsg(params int[] waitMsgIds)
		{
			if (waitMsgIds == null || waitMsgIds.Length == 0)
			{
				throw new Exception("等待所有消息必须传递具体等待协议ID");
			}
			LTNetData[] results = new LTNetData[waitMsgIds.Length];
			while (isConnected)
			{
				if (_secondList.Count == 0)
				{
					await Awaiters.NextFrame;
					continue;
				}
				for (int i = 0; i < _secondList.Count; i++)
				{
					SimpleData simpleData = _secondList[i];
					for (int j = 0; j < waitMsgIds.Length; j++)
					{
						if (waitMsgIds[j] != simpleData.netData.msgId)
						{
							continue;
						}
						_secondList.Remove(simpleData);
						results[j] = simpleData.netData;
						bool allReceived = true;
						foreach (LTNetData result in results)
						{
							if (result.length == 0)
							{
								allReceived = false;
								break;
							}
						}
						if (!allReceived)
						{
							break;
						}
						return results;
					}
				}
				await Awaiters.NextFrame;
			}
			throw new Exception("异常:未接收到指定消息id");
		}

		/// <summary>
		/// Pending registration or removal of a handler for one message id.
		/// </summary>
		private class SimpleHandle
		{
			public int handlId;

			public Action<LTNetData> handleAction;

			public SimpleHandle(int handlId, Action<LTNetData> handleAction)
			{
				this.handlId = handlId;
				this.handleAction = handleAction;
			}
		}

		private class SimpleData
		{
			public int remainCount;

			public LTNetData netData;

			public SimpleData(LTNetData netData)
			{
				// A packet stays through the update it arrives in plus nine more; on the tenth
				// update after arrival its count reaches -1 and it is removed.
				remainCount = 10;
				this.netData = netData;
			}
		}
	}
}
