/*
 * Keeps a list of values that go over the wire as a 16-bit item count followed by the items in
 * order. The abstract generic base owns the storage and gives read-only access to it. Each
 * concrete subclass supplies its own per-item encoding, plus static helpers that write a whole
 * list, or read one back into a new list or by refilling an existing one. The float list writes
 * items as singles, and the int and uint lists write them as packed 32-bit values. The struct list
 * accepts any struct type and exposes adding and indexed reads to outside code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine.Networking
{
    /// <summary>
    /// The list the concrete debug lists below derive from; each says how its items are written
    /// and read.
    /// </summary>
    public abstract class DebugSyncList<T> : IEnumerable<T>
    {
        /// <summary>
        /// Only subclasses can add, through AddInternal; outside code can read, enumerate or clear
        /// the list but cannot insert into it.
        /// </summary>
        private readonly List<T> items = new List<T>();

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// An index below 0 or at or above Count throws ArgumentOutOfRangeException, as the
        /// List&lt;T&gt; indexer does.
        /// </summary>
        public T this[int i]
        {
            get { return items[i]; }
        }

        public void Clear()
        {
            items.Clear();
        }

        protected void AddInternal(T item)
        {
            items.Add(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// These are per-item encoding hooks. Each subclass must read back exactly the bytes it
        /// wrote for one item, so that the two stay symmetric.
        /// </summary>
        protected abstract void SerializeItem(NetworkWriter writer, T item);

        protected abstract T DeserializeItem(NetworkReader reader);
    }

    // Since now a lot of classes are now generic due tot he T type parameter, we create a concrete class for each of these,
    // concrete types are needed to do things like registering pack/unpack methods.
    public sealed class DebugSyncListFloat : DebugSyncList<float>
    {
        public DebugSyncListFloat() {}

        protected override void SerializeItem(NetworkWriter writer, float item)
        {
            writer.Write(item);
        }

        protected override float DeserializeItem(NetworkReader reader)
        {
            return reader.ReadSingle();
        }

        
        /// <summary>
        /// Builds a new list from a count and that many singles. ReadReference reads the same
        /// format but refills an existing list instead.
        /// </summary>
        [System.Obsolete("ReadReference is now used instead")]
        public static DebugSyncListFloat ReadInstance(NetworkReader reader)
        {
            ushort num = reader.ReadUInt16();
            var c = new DebugSyncListFloat();
            for (ushort i = 0; i < num; i++)
            {
                c.AddInternal(reader.ReadSingle());
            }
            return c;
        }

        public static void ReadReference(NetworkReader reader, DebugSyncListFloat list)
        {
            ushort num = reader.ReadUInt16();
            // Clearing first makes the list hold only what was just read, not old items followed
            // by new ones; a count of 0 leaves it empty.
            list.Clear();
            for (ushort i = 0; i < num; i++)
            {
                list.AddInternal(reader.ReadSingle());
            }
        }

        public static void WriteInstance(NetworkWriter writer, DebugSyncListFloat items)
        {
            // The count is written as a ushort, so a reader takes exactly that many values after
            // it, from 0 up to 65535.
            writer.Write((ushort) items.Count);
            foreach (float num in items)
            {
                writer.Write(num);
            }
        }
    } // float

    public class DebugSyncListInt : DebugSyncList<int>
    {
        public DebugSyncListInt() {}
       
        protected override void SerializeItem(NetworkWriter writer, int item)
        {
            // Negative values survive the round trip through the casts: -1 becomes 4294967295
            // here, and DeserializeItem casts it back to -1.
            writer.WritePackedUInt32((uint) item);
        }

        protected override int DeserializeItem(NetworkReader reader)
        {
            return (int)reader.ReadPackedUInt32();
        }

        [System.Obsolete("ReadReference is now used instead")]
        public static DebugSyncListInt ReadInstance(NetworkReader reader)
        {
            ushort num = reader.ReadUInt16();
            var c = new DebugSyncListInt();
            for (ushort i = 0; i < num; i++)
            {
                c.AddInternal((int)reader.ReadPackedUInt32());
            }
            return c;
        }

        public static void ReadReference(NetworkReader reader, DebugSyncListInt list)
        {
            // Same framing as WriteInstance: a ushort count, then that many packed values, each
            // cast back to int.
            ushort num = reader.ReadUInt16();
            list.Clear();
            for (ushort i = 0; i < num; i++)
            {
                list.AddInternal((int)reader.ReadPackedUInt32());
            }
        }

        public static void WriteInstance(NetworkWriter writer, DebugSyncListInt items)
        {
            writer.Write((ushort) items.Count);
            foreach (int num in items)
            {
                writer.WritePackedUInt32((uint) num);
            }
        }
    } // int

    public class DebugSyncListUInt : DebugSyncList<uint>
    {
        public DebugSyncListUInt() {}

        protected override void SerializeItem(NetworkWriter writer, uint item)
        {
            writer.WritePackedUInt32(item);
        }

        protected override uint DeserializeItem(NetworkReader reader)
        {
            return reader.ReadPackedUInt32();
        }

        [System.Obsolete("ReadReference is now used instead")]
        public static DebugSyncListUInt ReadInstance(NetworkReader reader)
        {
            ushort num = reader.ReadUInt16();
            var list = new DebugSyncListUInt();
            for (ushort i = 0; i < num; i++)
            {
                list.AddInternal(reader.ReadPackedUInt32());
            }
            return list;
        }

        public static void ReadReference(NetworkReader reader, DebugSyncListUInt list)
        {
            ushort num = reader.ReadUInt16();
            list.Clear();
            for (ushort i = 0; i < num; i++)
            {
                list.AddInternal(reader.ReadPackedUInt32());
            }
        }

        public static void WriteInstance(NetworkWriter writer, DebugSyncListUInt items)
        {
            writer.Write((ushort)items.Count);
            foreach (uint num in items)
            {
                writer.WritePackedUInt32(num);
            }
        }
    } // uint

    //====================================================
    // this one is interesting. It allows for structs that are not pre-defined to work.
    public class DebugSyncListStruct<T> : DebugSyncList<T> where T : struct
    {
        public DebugSyncListStruct() {}

        /// <summary>
        /// This method is public and hides the protected base method, so code outside the class
        /// hierarchy can fill a struct list directly.
        /// </summary>
        public void AddInternal(T item)
        {
            base.AddInternal(item);
        }

        protected override void SerializeItem(NetworkWriter writer, T item)
        {
        }

        protected override T DeserializeItem(NetworkReader reader)
        {
            return new T();
        }

        /// <summary>
        /// Same as the indexer, so the same range rule applies to i.
        /// </summary>
        public T GetItem(int i)
        {
            return this[i];
        }

        /// <summary>
        /// Hides the base int Count with a ushort. The cast keeps only the low 16 bits, so a list
        /// of 65536 items would report 0.
        /// </summary>
        public ushort Count
        {
            get { return (ushort)base.Count; }
        }
    } // struct
}
