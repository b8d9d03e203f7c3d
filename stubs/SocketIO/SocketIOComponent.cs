// Replacement for the Unity socket.io client component, written from its callers: a real Socket.IO connection (SocketIOClient package) whose events reach listeners on the main thread in Update.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace SocketIO
{
	public class SocketIOComponent : MonoBehaviour
	{
		/// <summary>Server base address (http://host:port); empty means env GAME_SERVER.</summary>
		public string url;
		public bool autoConnect = true;
		/// <summary>Seconds between connection attempts while the server cannot be reached or after a drop.</summary>
		public float reconnectDelay = 5f;
		/// <summary>Which server build the app data chose; the address stays url / GAME_SERVER.</summary>
		public NodeServer.ConnectionType ServerStatus;

		readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
		readonly object gate = new object();
		SocketIOClient.SocketIO client; // the current connection (under gate)
		bool wanted;                    // Connect called and no Close since
		bool opening;                   // a connection attempt (or its wait) is under way
		bool connected;
		Task sending = Task.CompletedTask;

		public bool IsConnected
		{
			get { lock (gate) return connected; }
		}

		void Start()
		{
			if (autoConnect)
			{
				Connect();
			}
		}

		void Update()
		{
			Action a;
			while (mainThread.TryDequeue(out a))
			{
				a();
			}
		}

		void OnDestroy()
		{
			Shut(false);
		}

		void OnApplicationQuit()
		{
			Shut(false);
		}

		public void On(string ev, Action<SocketIOEvent> callback)
		{
			List<Action<SocketIOEvent>> list;
			if (!handlers.TryGetValue(ev, out list))
			{
				handlers[ev] = list = new List<Action<SocketIOEvent>>();
			}
			list.Add(callback);
		}

		public void Connect()
		{
			lock (gate) wanted = true;
			StartOpen(0);
		}

		public void Close()
		{
			Shut(true);
		}

		/// <summary>Sends the event with the data as its one JSON argument (none when data is null).</summary>
		public void Emit(string ev, JSONObject data = null)
		{
			SocketIOClient.SocketIO c;
			lock (gate) c = connected ? client : null;
			if (c == null)
			{
				Debug.LogWarning("SocketIO: not connected, " + ev + " not sent");
				return;
			}
			object[] args = data == null ? new object[0] : new object[] { JsonDocument.Parse(data.ToString()).RootElement.Clone() };
			sending = Send(sending, c, ev, args); // Emit is called on the main thread only
		}

		async Task Send(Task previous, SocketIOClient.SocketIO c, string ev, object[] args)
		{
			await previous; // keeps emits in call order
			try
			{
				await c.EmitAsync(ev, args);
			}
			catch (Exception e)
			{
				mainThread.Enqueue(() => Debug.LogWarning("SocketIO: " + ev + " not sent: " + e.Message));
			}
		}

		void Shut(bool raise)
		{
			SocketIOClient.SocketIO c;
			lock (gate)
			{
				wanted = false;
				c = client;
				client = null;
				connected = false;
			}
			if (c == null) return;
			Task.Run(async () =>
			{
				try { await c.DisconnectAsync(); } catch (Exception) { }
				c.Dispose();
			});
			if (raise) Post("close", null);
		}

		void StartOpen(float delay)
		{
			lock (gate)
			{
				if (opening || client != null || !wanted) return;
				opening = true;
			}
			Task.Run(async () =>
			{
				await Task.Delay(TimeSpan.FromSeconds(delay));
				await Open();
			});
		}

		async Task Open()
		{
			while (true)
			{
				SocketIOClient.SocketIO c;
				lock (gate)
				{
					if (!wanted || client != null)
					{
						opening = false;
						return;
					}
					c = client = NewClient();
				}
				try
				{
					await c.ConnectAsync();
					lock (gate) opening = false;
					return;
				}
				catch (Exception e)
				{
					if (Drop(c)) Post("error", Message(e.Message));
				}
				await Task.Delay(TimeSpan.FromSeconds(reconnectDelay));
			}
		}

		/// <summary>Forgets c if it is still the current connection; true if it was.</summary>
		bool Drop(SocketIOClient.SocketIO c)
		{
			lock (gate)
			{
				if (client != c) return false;
				client = null;
				connected = false;
			}
			Task.Run(() => c.Dispose());
			return true;
		}

		/// <summary>Raises open and connect once for c (the package may report an event before it reports the connection); true while c is current.</summary>
		bool Opened(SocketIOClient.SocketIO c)
		{
			lock (gate)
			{
				if (client != c) return false;
				if (!connected)
				{
					connected = true;
					opening = false;
					Post("open", null);
					Post("connect", null);
				}
				return true;
			}
		}

		bool Current(SocketIOClient.SocketIO c)
		{
			lock (gate) return client == c;
		}

		// WebSocket from the start: with polling, the package upgrades to a websocket after connecting, and an emit
		// posted over polling while the server switches transports is refused and lost without an error.
		SocketIOClient.SocketIO NewClient()
		{
			SocketIOClient.SocketIO c = new SocketIOClient.SocketIO(ServerUri(), new SocketIOClient.SocketIOOptions { Reconnection = false, ConnectionTimeout = TimeSpan.FromSeconds(10), Transport = SocketIOClient.Common.TransportProtocol.WebSocket });
			c.OnConnected += (s, e) => Opened(c);
			c.OnDisconnected += (s, reason) =>
			{
				if (!Drop(c)) return;
				Post("disconnect", Message(reason));
				Post("close", null);
				// Like socket.io clients: a drop is retried, a disconnect by the server is not.
				if (reason != "io server disconnect")
				{
					StartOpen(reconnectDelay);
				}
			};
			c.OnError += (s, message) =>
			{
				if (Current(c)) Post("error", Message(message));
			};
			c.OnAny((name, ctx) =>
			{
				if (Opened(c)) Post(name, Payload(ctx.RawText));
				return Task.CompletedTask;
			});
			return c;
		}

		Uri ServerUri()
		{
			string u = string.IsNullOrEmpty(url) ? Environment.GetEnvironmentVariable("GAME_SERVER") : url;
			if (string.IsNullOrEmpty(u)) u = "http://127.0.0.1:4567";
			Uri uri = new Uri(u);
			return new Uri((uri.Scheme == "https" || uri.Scheme == "wss" ? "https" : "http") + "://" + uri.Authority);
		}

		/// <summary>The first argument of a raw ["name", arg, ...] packet, or null.</summary>
		static JSONObject Payload(string raw)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(raw))
				{
					JsonElement a = doc.RootElement;
					return a.ValueKind == JsonValueKind.Array && a.GetArrayLength() > 1 ? new JSONObject(a[1].GetRawText()) : null;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		static JSONObject Message(string text)
		{
			return new JSONObject(new Dictionary<string, string> { { "message", text } });
		}

		/// <summary>Queues the event for the main thread; listeners always get a data object.</summary>
		void Post(string ev, JSONObject data)
		{
			SocketIOEvent e = new SocketIOEvent(ev, data ?? new JSONObject(JSONObject.Type.OBJECT));
			mainThread.Enqueue(() => Raise(e));
		}

		void Raise(SocketIOEvent e)
		{
			List<Action<SocketIOEvent>> list;
			if (!handlers.TryGetValue(e.name, out list)) return;
			foreach (Action<SocketIOEvent> h in list.ToArray())
			{
				try
				{
					h(e);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
			}
		}
	}
}
