// Stand-in for the old FlatBuffers C# runtime API (namespace FlatBuffers) that the generated protocol
// classes in 002_GaltaRio/src/Photon/PokerParty/Data use: a thin adapter over the Google.FlatBuffers
// package, referenced through the extern alias GoogleFlatBuffers so its names do not clash.
extern alias GoogleFlatBuffers;
using System;
using G = GoogleFlatBuffers::Google.FlatBuffers;

namespace FlatBuffers
{
	public struct Offset<T> where T : class
	{
		public int Value;
		public Offset(int value) { Value = value; }
	}

	public struct StringOffset
	{
		public int Value;
		public StringOffset(int value) { Value = value; }
	}

	public struct VectorOffset
	{
		public int Value;
		public VectorOffset(int value) { Value = value; }
	}

	public class ByteBuffer
	{
		internal readonly G.ByteBuffer Inner;

		public ByteBuffer(byte[] buffer) : this(new G.ByteBuffer(buffer)) { }
		internal ByteBuffer(G.ByteBuffer inner) { Inner = inner; }

		public int Position { get { return Inner.Position; } }
		public byte Get(int index) { return Inner.Get(index); }
		public ushort GetUshort(int offset) { return Inner.GetUshort(offset); }
		public int GetInt(int offset) { return Inner.GetInt(offset); }
		public long GetLong(int offset) { return Inner.GetLong(offset); }
		public float GetFloat(int offset) { return Inner.GetFloat(offset); }
		public void Put(int offset, byte value) { Inner.PutByte(offset, value); }
		public void PutUshort(int offset, ushort value) { Inner.PutUshort(offset, value); }
		public void PutInt(int offset, int value) { Inner.PutInt(offset, value); }
		public void PutLong(int offset, long value) { Inner.PutLong(offset, value); }
		public void PutFloat(int offset, float value) { Inner.PutFloat(offset, value); }
	}

	public abstract class Table
	{
		protected int bb_pos;
		protected ByteBuffer bb;

		private G.Table Inner { get { return new G.Table(bb_pos, bb.Inner); } }

		protected int __offset(int vtableOffset) { return Inner.__offset(vtableOffset); }
		protected int __indirect(int offset) { return Inner.__indirect(offset); }
		protected string __string(int offset) { return Inner.__string(offset); }
		protected int __vector_len(int offset) { return Inner.__vector_len(offset); }
		protected int __vector(int offset) { return Inner.__vector(offset); }
		protected ArraySegment<byte>? __vector_as_arraysegment(int vectorOffset) { return Inner.__vector_as_arraysegment(vectorOffset); }
	}

	public class FlatBufferBuilder
	{
		private readonly G.FlatBufferBuilder m_inner;

		public FlatBufferBuilder(int initialSize) { m_inner = new G.FlatBufferBuilder(initialSize); }

		public StringOffset CreateString(string s) { return new StringOffset(m_inner.CreateString(s).Value); }
		public void StartObject(int numfields) { m_inner.StartTable(numfields); }
		public int EndObject() { return m_inner.EndTable(); }
		public void StartVector(int elemSize, int count, int alignment) { m_inner.StartVector(elemSize, count, alignment); }
		public VectorOffset EndVector() { return new VectorOffset(m_inner.EndVector().Value); }
		public void Finish(int rootTable) { m_inner.Finish(rootTable); }
		public byte[] SizedByteArray() { return m_inner.SizedByteArray(); }
		public void AddBool(int o, bool x, bool d) { m_inner.AddBool(o, x, d); }
		public void AddByte(byte x) { m_inner.AddByte(x); }
		public void AddByte(int o, byte x, int d) { m_inner.AddByte(o, x, (byte)d); }
		public void AddUshort(int o, ushort x, ushort d) { m_inner.AddUshort(o, x, d); }
		public void AddInt(int o, int x, int d) { m_inner.AddInt(o, x, d); }
		public void AddLong(int o, long x, long d) { m_inner.AddLong(o, x, d); }
		public void AddFloat(int o, float x, double d) { m_inner.AddFloat(o, x, (float)d); }
		public void AddOffset(int off) { m_inner.AddOffset(off); }
		public void AddOffset(int o, int x, int d) { m_inner.AddOffset(o, x, d); }
	}
}
