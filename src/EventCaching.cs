using System;

/// <summary>
/// Backed by byte, so every value must fit within 0 to 255.
/// </summary>
public enum EventCaching : byte
{
    // This can be used to Add, Remove, Merge or Slice a cached event.
    DoNotCache = (byte)0x00,

    // These 3 enums are NOT used by the server and no longer supported. Use filter EventCaching.AddToRoomCache instead!
    [Obsolete("Use filter EventCaching.AddToRoomCache instead.")]
    MergeCache = (byte)0x01,
    [Obsolete("Use filter EventCaching.AddToRoomCache instead.")]
    ReplaceCache = (byte)0x02,
    [Obsolete("Use operation OpRemoveEvent or filter EventCaching.RemoveFromRoomCache instead.")]
    RemoveCache = (byte)0x03,

    // These values are NOT used by the client! Use them as filter.
    AddToRoomCache = (byte)0x04,
    AddToRoomCacheGlobal = (byte)0x05,
    RemoveFromRoomCache = (byte)0x06,
    RemoveFromRoomCacheForActorsLeft = (byte)0x07,

    // Use these to manage slices.
    SliceIncreaseIndex = (byte)0x0A,
    SliceSetIndex = (byte)0x0B,
    SlicePurgeIndex = (byte)0x0C,
    SlicePurgeUpToIndex = (byte)0x0D,
};
