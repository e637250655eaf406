using System;

namespace Photon.PokerParty.Data
{
  using FlatBuffers;

  public sealed class TableStatusData : Table
  {
    public TableStatusData() { }

    public static TableStatusData GetRootAsTableStatusData(ByteBuffer _bb) { return GetRootAsTableStatusData(_bb, new TableStatusData()); }
    public static TableStatusData GetRootAsTableStatusData(ByteBuffer _bb, TableStatusData obj) {
      return obj.__init((_bb.GetInt(_bb.Position) + _bb.Position), _bb);
    }
    public TableStatusData __init(int _i, ByteBuffer _bb) {
      bb_pos = _i;
      bb = _bb;
      return this;
    }

    public byte Type { get {
        int o = __offset(4);
        return o != 0 ? bb.Get(o + bb_pos) : (byte)0;
      } }
    public bool MutateType(byte type) { int o = __offset(4); if (o != 0) { bb.Put(o + bb_pos, type); return true; } else { return false; } }
    public byte Timer { get {
        int o = __offset(6);
        return o != 0 ? bb.Get(o + bb_pos) : (byte)0;
      } }
    public bool MutateTimer(byte timer) { int o = __offset(6); if (o != 0) { bb.Put(o + bb_pos, timer); return true; } else { return false; } }
    public ushort TimerDuration { get {
        int o = __offset(8);
        return o != 0 ? bb.GetUshort(o + bb_pos) : (ushort)0;
      } }
    public bool MutateTimerDuration(ushort timerDuration) { int o = __offset(8); if (o != 0) { bb.PutUshort(o + bb_pos, timerDuration); return true; } else { return false; } }
    public int BigBlind { get {
        int o = __offset(10);
        return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
      } }
    public bool MutateBigBlind(int bigBlind) { int o = __offset(10); if (o != 0) { bb.PutInt(o + bb_pos, bigBlind); return true; } else { return false; } }
    public int SmallBlind { get {
        int o = __offset(12);
        return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
      } }
    public bool MutateSmallBlind(int smallBlind) { int o = __offset(12); if (o != 0) { bb.PutInt(o + bb_pos, smallBlind); return true; } else { return false; } }
    public byte MaxPlayers { get {
        int o = __offset(14);
        return o != 0 ? bb.Get(o + bb_pos) : (byte)0;
      } }
    public bool MutateMaxPlayers(byte maxPlayers) { int o = __offset(14); if (o != 0) { bb.Put(o + bb_pos, maxPlayers); return true; } else { return false; } }
    public byte MaxSpectators { get {
        int o = __offset(16);
        return o != 0 ? bb.Get(o + bb_pos) : (byte)0;
      } }
    public bool MutateMaxSpectators(byte maxSpectators) { int o = __offset(16); if (o != 0) { bb.Put(o + bb_pos, maxSpectators); return true; } else { return false; } }
    public int DelayGameBookend { get {
        int o = __offset(18);
        return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
      } }
    public bool MutateDelayGameBookend(int delayGameBookend) { int o = __offset(18); if (o != 0) { bb.PutInt(o + bb_pos, delayGameBookend); return true; } else { return false; } }
    public int DelayRound { get {
        int o = __offset(20);
        return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
      } }
    public bool MutateDelayRound(int delayRound) { int o = __offset(20); if (o != 0) { bb.PutInt(o + bb_pos, delayRound); return true; } else { return false; } }
    public TableState State { get {
        int o = __offset(22);
        return (TableState)(o != 0 ? bb.Get(o + bb_pos) : (byte)0);
      } }
    public bool MutateState(TableState state) { int o = __offset(22); if (o != 0) { bb.Put(o + bb_pos, (byte)state); return true; } else { return false; } }
    public long Pot { get {
        int o = __offset(24);
        return o != 0 ? bb.GetLong(o + bb_pos) : (long)0;
      } }
    public bool MutatePot(long pot) { int o = __offset(24); if (o != 0) { bb.PutLong(o + bb_pos, pot); return true; } else { return false; } }
    public int SlotDealer { get {
        int o = __offset(26);
        return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
      } }
    public bool MutateSlotDealer(int slotDealer) { int o = __offset(26); if (o != 0) { bb.PutInt(o + bb_pos, slotDealer); return true; } else { return false; } }
    public int SlotSmallBlind { get {
        int o = __offset(28);
        return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
      } }
    public bool MutateSlotSmallBlind(int slotSmallBlind) { int o = __offset(28); if (o != 0) { bb.PutInt(o + bb_pos, slotSmallBlind); return true; } else { return false; } }
    public int SlotBigBlind { get {
        int o = __offset(30);
        return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
      } }
    public bool MutateSlotBigBlind(int slotBigBlind) { int o = __offset(30);; if (o != 0) { bb.PutInt(o + bb_pos, slotBigBlind); return true; } else { return false; } }
    public byte GetTableCards(int j) { int o = __offset(32); return o != 0 ? bb.Get(__vector(o) + j * 1) : (byte)0; }
    public int TableCardsLength { get { int o = __offset(32); return o != 0 ? __vector_len(o) : 0; } }
#if ENABLE_SPAN_T
    public Span<byte> GetTableCardsBytes() { return __vector_as_span(32); }
#else
    public ArraySegment<byte>? GetTableCardsBytes() { return __vector_as_arraysegment(32); }
#endif
    public bool MutateTableCards(int j, byte tableCards) { int o = __offset(32); if (o != 0) { bb.Put(__vector(o) + j * 1, tableCards); return true; } else { return false; } }
    public PlayerInfo GetPlayers(int j) { return GetPlayers(new PlayerInfo(), j); }
    public PlayerInfo GetPlayers(PlayerInfo obj, int j) { int o = __offset(34); return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null; }
    public int PlayersLength { get { int o = __offset(34); return o != 0 ? __vector_len(o) : 0; } }
    public PlayerInfo GetSpectators(int j) { return GetSpectators(new PlayerInfo(), j); }
    public PlayerInfo GetSpectators(PlayerInfo obj, int j) { int o = __offset(36); return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null; }
    public int SpectatorsLength { get { int o = __offset(36); return o != 0 ? __vector_len(o) : 0; } }

    public static Offset<TableStatusData> CreateTableStatusData(FlatBufferBuilder builder,
      byte type = 0,
      byte timer = 0,
      ushort timerDuration = 0,
      int bigBlind = 0,
      int smallBlind = 0,
      byte maxPlayers = 0,
      byte maxSpectators = 0,
      int delayGameBookend = 0,
      int delayRound = 0,
      TableState state = TableState.Unknown,
      long pot = 0,
      int slotDealer = 0,
      int slotSmallBlind = 0,
      int slotBigBlind = 0,
      VectorOffset tableCardsOffset = default(VectorOffset),
      VectorOffset playersOffset = default(VectorOffset),
      VectorOffset spectatorsOffset = default(VectorOffset)) {
      builder.StartObject(17);
      TableStatusData.AddPot(builder, pot);
      TableStatusData.AddSpectators(builder, spectatorsOffset);
      TableStatusData.AddPlayers(builder, playersOffset);
      TableStatusData.AddTableCards(builder, tableCardsOffset);
      TableStatusData.AddSlotBigBlind(builder, slotBigBlind);
      TableStatusData.AddSlotSmallBlind(builder, slotSmallBlind);
      TableStatusData.AddSlotDealer(builder, slotDealer);
      TableStatusData.AddDelayRound(builder, delayRound);
      TableStatusData.AddDelayGameBookend(builder, delayGameBookend);
      TableStatusData.AddSmallBlind(builder, smallBlind);
      TableStatusData.AddBigBlind(builder, bigBlind);
      TableStatusData.AddTimerDuration(builder, timerDuration);
      TableStatusData.AddState(builder, state);
      TableStatusData.AddMaxSpectators(builder, maxSpectators);
      TableStatusData.AddMaxPlayers(builder, maxPlayers);
      TableStatusData.AddTimer(builder, timer);
      TableStatusData.AddType(builder, type);
      return TableStatusData.EndTableStatusData(builder);
    }

    public static void StartTableStatusData(FlatBufferBuilder builder) { builder.StartObject(17); }
    public static void AddType(FlatBufferBuilder builder, byte type) { builder.AddByte(0, type, 0); }
    public static void AddTimer(FlatBufferBuilder builder, byte timer) { builder.AddByte(1, timer, 0); }
    public static void AddTimerDuration(FlatBufferBuilder builder, ushort timerDuration) { builder.AddUshort(2, timerDuration, 0); }
    public static void AddBigBlind(FlatBufferBuilder builder, int bigBlind) { builder.AddInt(3, bigBlind, 0); }
    public static void AddSmallBlind(FlatBufferBuilder builder, int smallBlind) { builder.AddInt(4, smallBlind, 0); }
    public static void AddMaxPlayers(FlatBufferBuilder builder, byte maxPlayers) { builder.AddByte(5, maxPlayers, 0); }
    public static void AddMaxSpectators(FlatBufferBuilder builder, byte maxSpectators) { builder.AddByte(6, maxSpectators, 0); }
    public static void AddDelayGameBookend(FlatBufferBuilder builder, int delayGameBookend) { builder.AddInt(7, delayGameBookend, 0); }
    public static void AddDelayRound(FlatBufferBuilder builder, int delayRound) { builder.AddInt(8, delayRound, 0); }
    public static void AddState(FlatBufferBuilder builder, TableState state) { builder.AddByte(9, (byte)state, 0); }
    public static void AddPot(FlatBufferBuilder builder, long pot) { builder.AddLong(10, pot, 0); }
    public static void AddSlotDealer(FlatBufferBuilder builder, int slotDealer) { builder.AddInt(11, slotDealer, 0); }
    public static void AddSlotSmallBlind(FlatBufferBuilder builder, int slotSmallBlind) { builder.AddInt(12, slotSmallBlind, 0); }
    public static void AddSlotBigBlind(FlatBufferBuilder builder, int slotBigBlind) { builder.AddInt(13, slotBigBlind, 0); }
    public static void AddTableCards(FlatBufferBuilder builder, VectorOffset tableCardsOffset) { builder.AddOffset(14, tableCardsOffset.Value, 0); }
    public static VectorOffset CreateTableCardsVector(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); for (int i = data.Length - 1; i >= 0; i--) builder.AddByte(data[i]); return builder.EndVector(); }
    public static void StartTableCardsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(1, numElems, 1); }
    public static void AddPlayers(FlatBufferBuilder builder, VectorOffset playersOffset) { builder.AddOffset(15, playersOffset.Value, 0); }
    public static VectorOffset CreatePlayersVector(FlatBufferBuilder builder, Offset<PlayerInfo>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
    public static void StartPlayersVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
    public static void AddSpectators(FlatBufferBuilder builder, VectorOffset spectatorsOffset) { builder.AddOffset(16, spectatorsOffset.Value, 0); }
    public static VectorOffset CreateSpectatorsVector(FlatBufferBuilder builder, Offset<PlayerInfo>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
    public static void StartSpectatorsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
    public static Offset<TableStatusData> EndTableStatusData(FlatBufferBuilder builder) {
      int o = builder.EndObject();
      return new Offset<TableStatusData>(o);
    }
  };
}
