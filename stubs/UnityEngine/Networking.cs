// Stand-in for the Unity engine's networking, not the engine: everything runs in one process with
// the host as the only peer, so a Command or ClientRpc method called runs at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        public static bool active { get; internal set; }
    }

    public static class NetworkClient
    {
        public static bool active { get; internal set; }
    }

    /// <summary>
    /// networkAddress is this machine unless a setting or the ui says otherwise.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        public string networkAddress = "localhost";
        public int networkPort = 7777;

        /// <summary>
        /// Only the two active flags change here; in Unity StartHost also listens on networkPort,
        /// connects a local client and can spawn its player.
        /// </summary>
        public void StartHost()
        {
            NetworkServer.active = NetworkClient.active = true;
        }

        public void StartServer()
        {
            NetworkServer.active = true;
        }

        public void StartClient()
        {
            NetworkClient.active = true;
        }

        public void StopHost()
        {
            NetworkServer.active = NetworkClient.active = false;
        }

        public void StopServer()
        {
            NetworkServer.active = false;
        }

        public void StopClient()
        {
            NetworkClient.active = false;
        }
    }

    /// <summary>
    /// A discovery running as server hands its broadcastData to every discovery running as client
    /// in the process, when either starts.
    /// </summary>
    public class NetworkDiscovery : MonoBehaviour
    {
        public string broadcastData = "HELLO";
        public bool isServer { get; private set; }
        public bool isClient { get; private set; }
        public bool running { get; private set; }

        public bool Initialize()
        {
            return true;
        }

        public bool StartAsClient()
        {
            isClient = running = true;
            // A broadcast reaches a client once, only when either side starts, and always from
            // "localhost" here; in Unity broadcasts keep arriving every interval with the sender's
            // real address.
            foreach (NetworkDiscovery server in Object.FindObjectsOfType(typeof(NetworkDiscovery)))
                if (server.isServer)
                    OnReceivedBroadcast("localhost", server.broadcastData);
            return true;
        }

        public bool StartAsServer()
        {
            isServer = running = true;
            foreach (NetworkDiscovery client in Object.FindObjectsOfType(typeof(NetworkDiscovery)))
                if (client.isClient)
                    client.OnReceivedBroadcast("localhost", broadcastData);
            return true;
        }

        public void StopBroadcast()
        {
            isServer = isClient = running = false;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data)
        {
        }
    }

    public struct NetworkInstanceId
    {
        public uint Value { get; }

        public NetworkInstanceId(uint value)
        {
            Value = value;
        }

        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) => a.Value == b.Value;
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) => a.Value != b.Value;
        public override bool Equals(object other) => other is NetworkInstanceId id && id.Value == Value;
        public override int GetHashCode() => (int)Value;
        public override string ToString() => Value.ToString();
    }

    /// <summary>
    /// isLocalPlayer is set by whoever plays the network; every object gets its own netId.
    /// </summary>
    public class NetworkBehaviour : MonoBehaviour
    {
        private static uint lastId;

        public bool isServer => NetworkServer.active;
        public bool isLocalPlayer { get; set; }
        /// <summary>
        /// Each object takes the next number when it is constructed here, starting at 1; in Unity
        /// netId is given by the server when the object is spawned.
        /// </summary>
        public NetworkInstanceId netId { get; } = new NetworkInstanceId(++lastId);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ServerAttribute : Attribute
    {
    }

    public class NetworkWriter
    {
        private readonly MemoryStream stream = new MemoryStream();

        public void Write(float value)
        {
            stream.Write(BitConverter.GetBytes(value));
        }

        public void Write(ushort value)
        {
            stream.Write(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Seven bits a byte, low first; the high bit says another byte follows.
        /// </summary>
        public void WritePackedUInt32(uint value)
        {
            // Bytes here are plain seven-bit groups, so 300 gives 0xAC then 0x02; Unity's writer
            // packs differently, with one byte up to 240, so neither reads the other's output.
            for (; value >= 0x80; value >>= 7)
                stream.WriteByte((byte)(value | 0x80));
            stream.WriteByte((byte)value);
        }

        public byte[] ToArray()
        {
            return stream.ToArray();
        }
    }

    public class NetworkReader
    {
        private readonly byte[] buffer;
        private int position;

        public NetworkReader(byte[] buffer)
        {
            this.buffer = buffer;
        }

        public float ReadSingle()
        {
            position += 4;
            return BitConverter.ToSingle(buffer, position - 4);
        }

        public ushort ReadUInt16()
        {
            position += 2;
            return BitConverter.ToUInt16(buffer, position - 2);
        }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = buffer[position++];
                value |= (uint)(b & 0x7F) << shift;
                if (b < 0x80)
                    return value;
            }
        }
    }

    /// <summary>
    /// A list of structs kept alike on every peer; here the host is the only one.
    /// </summary>
    public class SyncListStruct<T> : IEnumerable<T> where T : struct
    {
        private readonly List<T> items = new List<T>();

        public int Count => items.Count;

        public T this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public void Add(T item)
        {
            items.Add(item);
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public virtual void SerializeItem(NetworkWriter writer, T item)
        {
        }

        public virtual T DeserializeItem(NetworkReader reader)
        {
            return default(T);
        }
    }
}
