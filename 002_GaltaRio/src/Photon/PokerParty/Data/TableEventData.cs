/*
 * Carries one table event in a FlatBuffers buffer: the acting player's actor, slot and identity
 * strings, an action type and chips used, chat and dealer messages, a victory type with a list of
 * VictoryInfo tables, the call and raise limits for a turn, whether a check is allowed, and a kick
 * reason. A reader gets a view from GetRootAsTableEventData, and each accessor consults the
 * vtable, returning zero, false, null or the Unknown enum value when a field is absent. A writer
 * builds the strings and the VictoryInfo vector first, then calls CreateTableEventData or
 * StartTableEventData, the Add methods and EndTableEventData.
 */
namespace Photon.PokerParty.Data {

using global::System;
using global::FlatBuffers;

public sealed class TableEventData : Table {
  public static TableEventData GetRootAsTableEventData(ByteBuffer _bb) { return GetRootAsTableEventData(_bb, new TableEventData()); }
  /// <summary>
  /// Adds the root offset stored at the buffer's Position to that position to find the table; the
  /// obj overload avoids a new allocation per read.
  /// </summary>
  public static TableEventData GetRootAsTableEventData(ByteBuffer _bb, TableEventData obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public TableEventData __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  /// <summary>
  /// Field n is found at vtable offset 4 + 2n, so the sixteen fields use offsets 4 through 34; 0
  /// from __offset means absent.
  /// </summary>
  public int Actor { get { int o = __offset(4); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public bool MutateActor(int actor) { int o = __offset(4); if (o != 0) { bb.PutInt(o + bb_pos, actor); return true; } else { return false; } }
  public int Slot { get { int o = __offset(6); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public bool MutateSlot(int slot) { int o = __offset(6); if (o != 0) { bb.PutInt(o + bb_pos, slot); return true; } else { return false; } }
  public string Uid { get { int o = __offset(8); return o != 0 ? __string(o + bb_pos) : null; } }
  public ArraySegment<byte>? GetUidBytes() { return __vector_as_arraysegment(8); }
  public string Name { get { int o = __offset(10); return o != 0 ? __string(o + bb_pos) : null; } }
  public ArraySegment<byte>? GetNameBytes() { return __vector_as_arraysegment(10); }
  public string Avatar { get { int o = __offset(12); return o != 0 ? __string(o + bb_pos) : null; } }
  public ArraySegment<byte>? GetAvatarBytes() { return __vector_as_arraysegment(12); }
  /// <summary>
  /// The stored byte is cast straight to PlayerActionType; Unknown is returned only when the field
  /// is missing.
  /// </summary>
  public Photon.PokerParty.Data.PlayerActionType ActionType { get { int o = __offset(14); return o != 0 ? (Photon.PokerParty.Data.PlayerActionType)bb.Get(o + bb_pos) : Photon.PokerParty.Data.PlayerActionType.Unknown; } }
  public bool MutateActionType(Photon.PokerParty.Data.PlayerActionType actionType) { int o = __offset(14); if (o != 0) { bb.Put(o + bb_pos, (byte)actionType); return true; } else { return false; } }
  /// <summary>
  /// All four long amounts (ChipsUsed and the three Turn values) read as 0 both when 0 was sent and
  /// when the field was left out, since the builder omits a 0.
  /// </summary>
  public long ChipsUsed { get { int o = __offset(16); return o != 0 ? bb.GetLong(o + bb_pos) : (long)0L; } }
  public bool MutateChipsUsed(long chipsUsed) { int o = __offset(16); if (o != 0) { bb.PutLong(o + bb_pos, chipsUsed); return true; } else { return false; } }
  public string ChatMessage { get { int o = __offset(18); return o != 0 ? __string(o + bb_pos) : null; } }
  public ArraySegment<byte>? GetChatMessageBytes() { return __vector_as_arraysegment(18); }
  public Photon.PokerParty.Data.TableVictoryType VictoryType { get { int o = __offset(20); return o != 0 ? (Photon.PokerParty.Data.TableVictoryType)bb.Get(o + bb_pos) : Photon.PokerParty.Data.TableVictoryType.Unknown; } }
  public bool MutateVictoryType(Photon.PokerParty.Data.TableVictoryType victoryType) { int o = __offset(20); if (o != 0) { bb.Put(o + bb_pos, (byte)victoryType); return true; } else { return false; } }
  public Photon.PokerParty.Data.VictoryInfo GetVictoryInfoList(int j) { return GetVictoryInfoList(new Photon.PokerParty.Data.VictoryInfo(), j); }
  /// <summary>
  /// Each element is a four-byte offset to a separate VictoryInfo table, so element j sits at j*4
  /// and __indirect follows it to the table. The result is null only when the whole list is absent;
  /// callers keep j below VictoryInfoListLength because the index is used as given.
  /// </summary>
  public Photon.PokerParty.Data.VictoryInfo GetVictoryInfoList(Photon.PokerParty.Data.VictoryInfo obj, int j) { int o = __offset(22); return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null; }
  /// <summary>
  /// Returns 0 for an absent list as well as for an empty one, so a loop bounded by it is skipped
  /// in both cases.
  /// </summary>
  public int VictoryInfoListLength { get { int o = __offset(22); return o != 0 ? __vector_len(o) : 0; } }
  public long TurnCallAmount { get { int o = __offset(24); return o != 0 ? bb.GetLong(o + bb_pos) : (long)0L; } }
  public bool MutateTurnCallAmount(long turnCallAmount) { int o = __offset(24); if (o != 0) { bb.PutLong(o + bb_pos, turnCallAmount); return true; } else { return false; } }
  public long TurnMinRaiseAmount { get { int o = __offset(26); return o != 0 ? bb.GetLong(o + bb_pos) : (long)0L; } }
  public bool MutateTurnMinRaiseAmount(long turnMinRaiseAmount) { int o = __offset(26); if (o != 0) { bb.PutLong(o + bb_pos, turnMinRaiseAmount); return true; } else { return false; } }
  public long TurnMaxRaiseAmount { get { int o = __offset(28); return o != 0 ? bb.GetLong(o + bb_pos) : (long)0L; } }
  public bool MutateTurnMaxRaiseAmount(long turnMaxRaiseAmount) { int o = __offset(28); if (o != 0) { bb.PutLong(o + bb_pos, turnMaxRaiseAmount); return true; } else { return false; } }
  /// <summary>
  /// Any nonzero byte reads as true; MutateTurnCheckAvailable writes 1 or 0.
  /// </summary>
  public bool TurnCheckAvailable { get { int o = __offset(30); return o != 0 ? 0!=bb.Get(o + bb_pos) : false; } }
  public bool MutateTurnCheckAvailable(bool turnCheckAvailable) { int o = __offset(30); if (o != 0) { bb.Put(o + bb_pos, (byte)(turnCheckAvailable ? 1 : 0)); return true; } else { return false; } }
  /// <summary>
  /// Null when no dealer message was stored, so readers check before using it.
  /// </summary>
  public string DealerMessage { get { int o = __offset(32); return o != 0 ? __string(o + bb_pos) : null; } }
  public ArraySegment<byte>? GetDealerMessageBytes() { return __vector_as_arraysegment(32); }
  public Photon.PokerParty.Data.KickReason KickReason { get { int o = __offset(34); return o != 0 ? (Photon.PokerParty.Data.KickReason)bb.Get(o + bb_pos) : Photon.PokerParty.Data.KickReason.Unknown; } }
  public bool MutateKickReason(Photon.PokerParty.Data.KickReason kickReason) { int o = __offset(34); if (o != 0) { bb.Put(o + bb_pos, (byte)kickReason); return true; } else { return false; } }

  /// <summary>
  /// Every string and the victory list vector must be finished on the builder before this call,
  /// because it opens the table at once.
  /// </summary>
  public static Offset<Photon.PokerParty.Data.TableEventData> CreateTableEventData(FlatBufferBuilder builder,
      int actor = 0,
      int slot = 0,
      StringOffset uidOffset = default(StringOffset),
      StringOffset nameOffset = default(StringOffset),
      StringOffset avatarOffset = default(StringOffset),
      Photon.PokerParty.Data.PlayerActionType actionType = Photon.PokerParty.Data.PlayerActionType.Unknown,
      long chipsUsed = 0,
      StringOffset chatMessageOffset = default(StringOffset),
      Photon.PokerParty.Data.TableVictoryType victoryType = Photon.PokerParty.Data.TableVictoryType.Unknown,
      VectorOffset victoryInfoListOffset = default(VectorOffset),
      long turnCallAmount = 0,
      long turnMinRaiseAmount = 0,
      long turnMaxRaiseAmount = 0,
      bool turnCheckAvailable = false,
      StringOffset dealerMessageOffset = default(StringOffset),
      Photon.PokerParty.Data.KickReason kickReason = Photon.PokerParty.Data.KickReason.Unknown) {
    // Fields go in by size: the four longs, then the string and vector offsets and the two ints,
    // then the four one-byte fields, so the builder inserts little padding.
    builder.StartObject(16);
    TableEventData.AddTurnMaxRaiseAmount(builder, turnMaxRaiseAmount);
    TableEventData.AddTurnMinRaiseAmount(builder, turnMinRaiseAmount);
    TableEventData.AddTurnCallAmount(builder, turnCallAmount);
    TableEventData.AddChipsUsed(builder, chipsUsed);
    TableEventData.AddDealerMessage(builder, dealerMessageOffset);
    TableEventData.AddVictoryInfoList(builder, victoryInfoListOffset);
    TableEventData.AddChatMessage(builder, chatMessageOffset);
    TableEventData.AddAvatar(builder, avatarOffset);
    TableEventData.AddName(builder, nameOffset);
    TableEventData.AddUid(builder, uidOffset);
    TableEventData.AddSlot(builder, slot);
    TableEventData.AddActor(builder, actor);
    TableEventData.AddKickReason(builder, kickReason);
    TableEventData.AddTurnCheckAvailable(builder, turnCheckAvailable);
    TableEventData.AddVictoryType(builder, victoryType);
    TableEventData.AddActionType(builder, actionType);
    return TableEventData.EndTableEventData(builder);
  }

  public static void StartTableEventData(FlatBufferBuilder builder) { builder.StartObject(16); }
  /// <summary>
  /// Slot 0 maps to vtable offset 4; the default 0 means an actor of 0 is left out of the buffer
  /// unless defaults are forced.
  /// </summary>
  public static void AddActor(FlatBufferBuilder builder, int actor) { builder.AddInt(0, actor, 0); }
  public static void AddSlot(FlatBufferBuilder builder, int slot) { builder.AddInt(1, slot, 0); }
  public static void AddUid(FlatBufferBuilder builder, StringOffset uidOffset) { builder.AddOffset(2, uidOffset.Value, 0); }
  public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset) { builder.AddOffset(3, nameOffset.Value, 0); }
  public static void AddAvatar(FlatBufferBuilder builder, StringOffset avatarOffset) { builder.AddOffset(4, avatarOffset.Value, 0); }
  public static void AddActionType(FlatBufferBuilder builder, Photon.PokerParty.Data.PlayerActionType actionType) { builder.AddByte(5, (byte)actionType, 0); }
  public static void AddChipsUsed(FlatBufferBuilder builder, long chipsUsed) { builder.AddLong(6, chipsUsed, 0L); }
  public static void AddChatMessage(FlatBufferBuilder builder, StringOffset chatMessageOffset) { builder.AddOffset(7, chatMessageOffset.Value, 0); }
  public static void AddVictoryType(FlatBufferBuilder builder, Photon.PokerParty.Data.TableVictoryType victoryType) { builder.AddByte(8, (byte)victoryType, 0); }
  public static void AddVictoryInfoList(FlatBufferBuilder builder, VectorOffset victoryInfoListOffset) { builder.AddOffset(9, victoryInfoListOffset.Value, 0); }
  /// <summary>
  /// Each entry is the offset of a VictoryInfo already ended on this builder. Pushing from the last
  /// entry to the first makes data[0] come back as element 0, because the builder writes from the
  /// end of its buffer toward the front.
  /// </summary>
  public static VectorOffset CreateVictoryInfoListVector(FlatBufferBuilder builder, Offset<Photon.PokerParty.Data.VictoryInfo>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  /// <summary>
  /// The caller then adds numElems VictoryInfo offsets with builder.AddOffset, last first, and
  /// closes with builder.EndVector before StartTableEventData.
  /// </summary>
  public static void StartVictoryInfoListVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddTurnCallAmount(FlatBufferBuilder builder, long turnCallAmount) { builder.AddLong(10, turnCallAmount, 0L); }
  public static void AddTurnMinRaiseAmount(FlatBufferBuilder builder, long turnMinRaiseAmount) { builder.AddLong(11, turnMinRaiseAmount, 0L); }
  public static void AddTurnMaxRaiseAmount(FlatBufferBuilder builder, long turnMaxRaiseAmount) { builder.AddLong(12, turnMaxRaiseAmount, 0L); }
  /// <summary>
  /// With default false, a false value is not stored, so TurnCheckAvailable reads false and
  /// MutateTurnCheckAvailable returns false on that record.
  /// </summary>
  public static void AddTurnCheckAvailable(FlatBufferBuilder builder, bool turnCheckAvailable) { builder.AddBool(13, turnCheckAvailable, false); }
  public static void AddDealerMessage(FlatBufferBuilder builder, StringOffset dealerMessageOffset) { builder.AddOffset(14, dealerMessageOffset.Value, 0); }
  public static void AddKickReason(FlatBufferBuilder builder, Photon.PokerParty.Data.KickReason kickReason) { builder.AddByte(15, (byte)kickReason, 0); }
  /// <summary>
  /// Returns the table's offset, which the caller passes to builder.Finish before handing the bytes
  /// on.
  /// </summary>
  public static Offset<Photon.PokerParty.Data.TableEventData> EndTableEventData(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<Photon.PokerParty.Data.TableEventData>(o);
  }
}

}
