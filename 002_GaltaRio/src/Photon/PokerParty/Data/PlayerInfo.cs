/*
 * Reads and writes a player's record in a FlatBuffers buffer: actor and slot numbers, identity
 * strings, state, level and XP, chips, pocket cards, hand strength and call amount. Reading starts
 * at GetRootAsPlayerInfo or __init, and each property then looks up its field in the table's
 * vtable, falling back to a default when the field is missing. Writing needs a FlatBufferBuilder:
 * the strings and the pocket-card vector are built first, then either CreatePlayerInfo or
 * StartPlayerInfo, the Add calls and EndPlayerInfo. Mutate methods overwrite a stored field in
 * place but cannot add one.
 */
namespace Photon.PokerParty.Data {

using global::System;
using global::FlatBuffers;

public sealed class PlayerInfo : Table {
  public static PlayerInfo GetRootAsPlayerInfo(ByteBuffer _bb) { return GetRootAsPlayerInfo(_bb, new PlayerInfo()); }
  /// <summary>
  /// The four bytes at the buffer's Position hold the root table's offset relative to that
  /// position, so adding Position gives the table start; passing obj lets one instance be reused
  /// across reads.
  /// </summary>
  public static PlayerInfo GetRootAsPlayerInfo(ByteBuffer _bb, PlayerInfo obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public PlayerInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// __offset(4) reads the vtable entry for field 0, and each later field sits two bytes further on
  /// (6, 8, ... 30); a result of 0 means the field was not stored, so the default is returned.
  /// </summary>
  public int Actor { get { int o = __offset(4); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  /// <summary>
  /// Only overwrites a field that is already present. Since the builder skips values equal to the
  /// default, a record built with actor 0 has no Actor field, and this returns false without
  /// changing anything.
  /// </summary>
  public bool MutateActor(int actor) { int o = __offset(4); if (o != 0) { bb.PutInt(o + bb_pos, actor); return true; } else { return false; } }
  public int Slot { get { int o = __offset(6); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public bool MutateSlot(int slot) { int o = __offset(6); if (o != 0) { bb.PutInt(o + bb_pos, slot); return true; } else { return false; } }
  /// <summary>
  /// Gives null rather than an empty string when no Uid was stored; GetUidBytes also gives null in
  /// that case.
  /// </summary>
  public string Uid { get { int o = __offset(8); return o != 0 ? __string(o + bb_pos) : null; } }
  public ArraySegment<byte>? GetUidBytes() { return __vector_as_arraysegment(8); }
  /// <summary>
  /// The stored byte is cast to PlayerState without a range check.
  /// </summary>
  public PlayerState State { get { int o = __offset(10); return o != 0 ? (PlayerState)bb.Get(o + bb_pos) : PlayerState.Unknown; } }
  public bool MutateState(PlayerState state) { int o = __offset(10); if (o != 0) { bb.Put(o + bb_pos, (byte)state); return true; } else { return false; } }
  public string Name { get { int o = __offset(12); return o != 0 ? __string(o + bb_pos) : null; } }
  public ArraySegment<byte>? GetNameBytes() { return __vector_as_arraysegment(12); }
  public string Avatar { get { int o = __offset(14); return o != 0 ? __string(o + bb_pos) : null; } }
  public ArraySegment<byte>? GetAvatarBytes() { return __vector_as_arraysegment(14); }
  public int Level { get { int o = __offset(16); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public bool MutateLevel(int level) { int o = __offset(16); if (o != 0) { bb.PutInt(o + bb_pos, level); return true; } else { return false; } }
  public int CurXP { get { int o = __offset(18); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public bool MutateCurXP(int curXP) { int o = __offset(18); if (o != 0) { bb.PutInt(o + bb_pos, curXP); return true; } else { return false; } }
  public int NextLevelXP { get { int o = __offset(20); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public bool MutateNextLevelXP(int nextLevelXP) { int o = __offset(20); if (o != 0) { bb.PutInt(o + bb_pos, nextLevelXP); return true; } else { return false; } }
  public string Title { get { int o = __offset(22); return o != 0 ? __string(o + bb_pos) : null; } }
  public ArraySegment<byte>? GetTitleBytes() { return __vector_as_arraysegment(22); }
  public long Chips { get { int o = __offset(24); return o != 0 ? bb.GetLong(o + bb_pos) : (long)0; } }
  public bool MutateChips(long chips) { int o = __offset(24); if (o != 0) { bb.PutLong(o + bb_pos, chips); return true; } else { return false; } }
  /// <summary>
  /// Cards are one byte each, so element j lies j bytes past the vector start; j is used as given,
  /// so callers keep it below PocketCardsLength.
  /// </summary>
  public byte GetPocketCards(int j) { int o = __offset(26); return o != 0 ? bb.Get(__vector(o) + j * 1) : (byte)0; }
  public int PocketCardsLength { get { int o = __offset(26); return o != 0 ? __vector_len(o) : 0; } }
  public ArraySegment<byte>? GetPocketCardsBytes() { return __vector_as_arraysegment(26); }
  public bool MutatePocketCards(int j, byte pocketCards) { int o = __offset(26); if (o != 0) { bb.Put(__vector(o) + j * 1, pocketCards); return true; } else { return false; } }
  public float HandStrength { get { int o = __offset(28); return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f; } }
  public bool MutateHandStrength(float handStrength) { int o = __offset(28); if (o != 0) { bb.PutFloat(o + bb_pos, handStrength); return true; } else { return false; } }
  public long CallAmount { get { int o = __offset(30); return o != 0 ? bb.GetLong(o + bb_pos) : (long)0; } }
  public bool MutateCallAmount(long callAmount) { int o = __offset(30); if (o != 0) { bb.PutLong(o + bb_pos, callAmount); return true; } else { return false; } }

  /// <summary>
  /// String and vector offsets must already exist on the same builder, because no other object can
  /// be started while this table is open.
  /// </summary>
  public static Offset<Photon.PokerParty.Data.PlayerInfo> CreatePlayerInfo(FlatBufferBuilder builder,
      int actor = 0,
      int slot = 0,
      StringOffset uidOffset = default(StringOffset),
      Photon.PokerParty.Data.PlayerState state = Photon.PokerParty.Data.PlayerState.Unknown,
      StringOffset nameOffset = default(StringOffset),
      StringOffset avatarOffset = default(StringOffset),
      int level = 0,
      int curXP = 0,
      int nextLevelXP = 0,
      StringOffset titleOffset = default(StringOffset),
      long chips = 0,
      VectorOffset pocketCardsOffset = default(VectorOffset),
      float handStrength = 0.0f,
      long callAmount = 0) {
    builder.StartObject(14);
    // Fields are added largest first, the two longs, then the four-byte values, then the one-byte
    // State, which keeps alignment padding low; the slot each value lands in comes from its Add
    // method, not from this order.
    PlayerInfo.AddCallAmount(builder, callAmount);
    PlayerInfo.AddChips(builder, chips);
    PlayerInfo.AddHandStrength(builder, handStrength);
    PlayerInfo.AddPocketCards(builder, pocketCardsOffset);
    PlayerInfo.AddTitle(builder, titleOffset);
    PlayerInfo.AddNextLevelXP(builder, nextLevelXP);
    PlayerInfo.AddCurXP(builder, curXP);
    PlayerInfo.AddLevel(builder, level);
    PlayerInfo.AddAvatar(builder, avatarOffset);
    PlayerInfo.AddName(builder, nameOffset);
    PlayerInfo.AddUid(builder, uidOffset);
    PlayerInfo.AddSlot(builder, slot);
    PlayerInfo.AddActor(builder, actor);
    PlayerInfo.AddState(builder, state);
    return PlayerInfo.EndPlayerInfo(builder);
  }

  public static void StartPlayerInfo(FlatBufferBuilder builder) { builder.StartObject(14); }
  /// <summary>
  /// The first argument is the field slot (0, read back through vtable offset 4) and the last is
  /// the default; a value equal to it is not written unless the builder forces defaults.
  /// </summary>
  public static void AddActor(FlatBufferBuilder builder, int actor) { builder.AddInt(0, actor, 0); }
  public static void AddSlot(FlatBufferBuilder builder, int slot) { builder.AddInt(1, slot, 0); }
  public static void AddUid(FlatBufferBuilder builder, StringOffset uidOffset) { builder.AddOffset(2, uidOffset.Value, 0); }
  public static void AddState(FlatBufferBuilder builder, Photon.PokerParty.Data.PlayerState state) { builder.AddByte(3, (byte)state, 0); }
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(4, nameOffset.Value, 0); }
  public static void AddAvatar(FlatBufferBuilder builder, StringOffset avatarOffset) { builder.AddOffset(5, avatarOffset.Value, 0); }
  public static void AddLevel(FlatBufferBuilder builder, int level) { builder.AddInt(6, level, 0); }
  public static void AddCurXP(FlatBufferBuilder builder, int curXP) { builder.AddInt(7, curXP, 0); }
  public static void AddNextLevelXP(FlatBufferBuilder builder, int nextLevelXP) { builder.AddInt(8, nextLevelXP, 0); }
  public static void AddTitle(FlatBufferBuilder builder, StringOffset titleOffset) { builder.AddOffset(9, titleOffset.Value, 0); }
  public static void AddChips(FlatBufferBuilder builder, long chips) { builder.AddLong(10, chips, 0); }
  public static void AddPocketCards(FlatBufferBuilder builder, VectorOffset pocketCardsOffset) { builder.AddOffset(11, pocketCardsOffset.Value, 0); }
  /// <summary>
  /// Bytes are pushed from last to first because the builder fills its buffer from the end toward
  /// the front, so the stored vector reads in the array's order.
  /// </summary>
  public static VectorOffset CreatePocketCardsVector(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); for (int i = data.Length - 1; i >= 0; i--) builder.AddByte(data[i]); return builder.EndVector(); }
  public static void StartPocketCardsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(1, numElems, 1); }
  public static void AddHandStrength(FlatBufferBuilder builder, float handStrength) { builder.AddFloat(12, handStrength, 0.0); }
  public static void AddCallAmount(FlatBufferBuilder builder, long callAmount) { builder.AddLong(13, callAmount, 0); }
  /// <summary>
  /// EndObject writes the vtable for the fields added since StartObject and returns the table's
  /// offset, for builder.Finish or a parent table.
  /// </summary>
  public static Offset<Photon.PokerParty.Data.PlayerInfo> EndPlayerInfo(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<Photon.PokerParty.Data.PlayerInfo>(o);
  }
}

}
