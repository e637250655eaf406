using System;

namespace Photon.PokerParty.Data
{
  using FlatBuffers;

  public sealed class PokerOperationData : Table
  {
    public PokerOperationData() { }

    public static PokerOperationData GetRootAsPokerOperationData(ByteBuffer _bb) { return GetRootAsPokerOperationData(_bb, new PokerOperationData()); }
    public static PokerOperationData GetRootAsPokerOperationData(ByteBuffer _bb, PokerOperationData obj) {
      return obj.__init((_bb.GetInt(_bb.Position) + _bb.Position), _bb);
    }
    public PokerOperationData __init(int _i, ByteBuffer _bb) {
      bb_pos = _i;
      bb = _bb;
      return this;
    }

    public PlayerActionType Type { get {
        int o = __offset(4);
        return (PlayerActionType)(o != 0 ? bb.Get(o + bb_pos) : (byte)0);
      } }
    public bool MutateType(PlayerActionType type) { int o = __offset(4); if (o != 0) { bb.Put(o + bb_pos, (byte)type); return true; } else { return false; } }
    public long ChipsUsed { get {
        int o = __offset(6);
        return o != 0 ? bb.GetLong(o + bb_pos) : (long)0;
      } }
    public bool MutateChipsUsed(long chipsUsed) { int o = __offset(6); if (o != 0) { bb.PutLong(o + bb_pos, chipsUsed); return true; } else { return false; } }
    public string ChatMessage { get { int o = __offset(8); return o != 0 ? __string(o + bb_pos) : null; } }
#if ENABLE_SPAN_T
    public Span<byte> GetChatMessageBytes() { return __vector_as_span(8); }
#else
    public ArraySegment<byte>? GetChatMessageBytes() { return __vector_as_arraysegment(8); }
#endif

    public static Offset<PokerOperationData> CreatePokerOperationData(FlatBufferBuilder builder,
      PlayerActionType type = PlayerActionType.Unknown,
      long chipsUsed = 0,
      StringOffset chatMessageOffset = default(StringOffset)) {
      builder.StartObject(3);
      PokerOperationData.AddChipsUsed(builder, chipsUsed);
      PokerOperationData.AddChatMessage(builder, chatMessageOffset);
      PokerOperationData.AddType(builder, type);
      return PokerOperationData.EndPokerOperationData(builder);
    }

    public static void StartPokerOperationData(FlatBufferBuilder builder) { builder.StartObject(3); }
    public static void AddType(FlatBufferBuilder builder, PlayerActionType type) { builder.AddByte(0, (byte)type, 0); }
    public static void AddChipsUsed(FlatBufferBuilder builder, long chipsUsed) { builder.AddLong(1, chipsUsed, 0); }
    public static void AddChatMessage(FlatBufferBuilder builder, StringOffset chatMessageOffset) { builder.AddOffset(2, chatMessageOffset.Value, 0); }
    public static Offset<PokerOperationData> EndPokerOperationData(FlatBufferBuilder builder) {
      int o = builder.EndObject();
      return new Offset<PokerOperationData>(o);
    }
  };
}
