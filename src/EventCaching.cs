using System;

/// <summary>
/// Backed by byte, so every value must fit within 0 to 255.
/// </summary>
public enum EventCaching : byte
{
    // This can be used to Add, Remove, Merge or Slice a cached event.
    DoNotCache = 0x00,

    // These 3 enums are NOT used by the server and no longer supported. Use filter EventCaching.AddToRoomCache instead!
    [Obsolete("Use filter EventCaching.AddToRoomCache instead.")]
    MergeCache = 0x01,
    [Obsolete("Use filter EventCaching.AddToRoomCache instead.")]
    ReplaceCache = 0x02,
    [Obsolete("Use operation OpRemoveEvent or filter EventCaching.RemoveFromRoomCache instead.")]
    RemoveCache = 0x03,

    // These values are NOT used by the client! Use them as filter.
    AddToRoomCache = 0x04,
    AddToRoomCacheGlobal = 0x05,
    RemoveFromRoomCache = 0x06,
    RemoveFromRoomCacheForActorsLeft = 0x07,

    // Use these to manage slices.
    SliceIncreaseIndex = 0x0A,
    SliceSetIndex = 0x0B,
    SlicePurgeIndex = 0x0C,
    SlicePurgeUpToIndex = 0x0D,
};
