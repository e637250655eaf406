/*
 * Holds one result entry (slot, amount, bonus, cards, hand type and placing) as a FlatBuffers
 * table, the element type of TableEventData's victory list. Accessors read through the vtable with
 * zero or Unknown defaults, and building needs the cards vector first, then CreateVictoryInfo or
 * StartVictoryInfo, the Add calls and EndVictoryInfo.
 */
namespace Photon.PokerParty.Data {

using global::System;
using global::FlatBuffers;

public sealed class VictoryInfo : Table {
  public static VictoryInfo GetRootAsVictoryInfo(ByteBuffer _bb) { return GetRootAsVictoryInfo(_bb, new VictoryInfo()); }
  /// <summary>
  /// Used only when a VictoryInfo is the buffer's root; inside a TableEventData it is reached
  /// through GetVictoryInfoList, which calls __init with the followed offset.
  /// </summary>
  public static VictoryInfo GetRootAsVictoryInfo(ByteBuffer _bb, VictoryInfo obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public VictoryInfo __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public int Slot { get { int o = __offset(4); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public bool MutateSlot(int slot) { int o = __offset(4); if (o != 0) { bb.PutInt(o + bb_pos, slot); return true; } else { return false; } }
  public long Amount { get { int o = __offset(6); return o != 0 ? bb.GetLong(o + bb_pos) : (long)0L; } }
  public bool MutateAmount(long amount) { int o = __offset(6); if (o != 0) { bb.PutLong(o + bb_pos, amount); return true; } else { return false; } }
  public long Bonus { get { int o = __offset(8); return o != 0 ? bb.GetLong(o + bb_pos) : (long)0L; } }
  public bool MutateBonus(long bonus) { int o = __offset(8); if (o != 0) { bb.PutLong(o + bb_pos, bonus); return true; } else { return false; } }
  /// <summary>
  /// One byte per card, so card j is j bytes past the vector start; callers keep j below
  /// CardsLength since it is used as given.
  /// </summary>
  public byte GetCards(int j) { int o = __offset(10); return o != 0 ? bb.Get(__vector(o) + j * 1) : (byte)0; }
  public int CardsLength { get { int o = __offset(10); return o != 0 ? __vector_len(o) : 0; } }
  public ArraySegment<byte>? GetCardsBytes() { return __vector_as_arraysegment(10); }
  public bool MutateCards(int j, byte cards) { int o = __offset(10); if (o != 0) { bb.Put(__vector(o) + j * 1, cards); return true; } else { return false; } }
  /// <summary>
  /// The byte is cast to HandType without a range check; Unknown comes back only for a missing
  /// field.
  /// </summary>
  public Photon.PokerParty.Data.HandType Hand { get { int o = __offset(12); return o != 0 ? (Photon.PokerParty.Data.HandType)bb.Get(o + bb_pos) : Photon.PokerParty.Data.HandType.Unknown; } }
  public bool MutateHand(Photon.PokerParty.Data.HandType hand) { int o = __offset(12); if (o != 0) { bb.Put(o + bb_pos, (byte)hand); return true; } else { return false; } }
  public int Placing { get { int o = __offset(14); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  public bool MutatePlacing(int placing) { int o = __offset(14); if (o != 0) { bb.PutInt(o + bb_pos, placing); return true; } else { return false; } }

  /// <summary>
  /// The cards vector must already be built on this builder with CreateCardsVector or
  /// StartCardsVector before this call.
  /// </summary>
  public static Offset<Photon.PokerParty.Data.VictoryInfo> CreateVictoryInfo(FlatBufferBuilder builder,
      int slot = 0,
      long amount = 0,
      long bonus = 0,
      VectorOffset cardsOffset = default(VectorOffset),
      Photon.PokerParty.Data.HandType hand = Photon.PokerParty.Data.HandType.Unknown,
      int placing = 0) {
    builder.StartObject(6);
    // Bonus and Amount go first as eight-byte values, then the four-byte Placing, cards offset and
    // Slot, and the one-byte Hand last, which keeps alignment padding low.
    VictoryInfo.AddBonus(builder, bonus);
    VictoryInfo.AddAmount(builder, amount);
    VictoryInfo.AddPlacing(builder, placing);
    VictoryInfo.AddCards(builder, cardsOffset);
    VictoryInfo.AddSlot(builder, slot);
    VictoryInfo.AddHand(builder, hand);
    return VictoryInfo.EndVictoryInfo(builder);
  }

  public static void StartVictoryInfo(FlatBufferBuilder builder) { builder.StartObject(6); }
  public static void AddSlot(FlatBufferBuilder builder, int slot) { builder.AddInt(0, slot, 0); }
  public static void AddAmount(FlatBufferBuilder builder, long amount) { builder.AddLong(1, amount, 0L); }
  public static void AddBonus(FlatBufferBuilder builder, long bonus) { builder.AddLong(2, bonus, 0L); }
  public static void AddCards(FlatBufferBuilder builder, VectorOffset cardsOffset) { builder.AddOffset(3, cardsOffset.Value, 0); }
  /// <summary>
  /// Pushes bytes last to first so they read back in the array's order; an empty array gives a
  /// zero-length vector.
  /// </summary>
  public static VectorOffset CreateCardsVector(FlatBufferBuilder builder, byte[] data) { builder.StartVector(1, data.Length, 1); for (int i = data.Length - 1; i >= 0; i--) builder.AddByte(data[i]); return builder.EndVector(); }
  public static void StartCardsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(1, numElems, 1); }
  public static void AddHand(FlatBufferBuilder builder, Photon.PokerParty.Data.HandType hand) { builder.AddByte(4, (byte)hand, 0); }
  public static void AddPlacing(FlatBufferBuilder builder, int placing) { builder.AddInt(5, placing, 0); }
  /// <summary>
  /// The returned offset is what goes into the array for
  /// TableEventData.CreateVictoryInfoListVector.
  /// </summary>
  public static Offset<Photon.PokerParty.Data.VictoryInfo> EndVictoryInfo(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<Photon.PokerParty.Data.VictoryInfo>(o);
  }
}

}
