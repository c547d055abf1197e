/// <summary>
/// Two controller type values, DungeonCrawlerToggle and RealTimeStratToggle, with default ordinals
/// 0 and 1.
/// </summary>
public enum ControllerType { DungeonCrawlerToggle, RealTimeStratToggle }
