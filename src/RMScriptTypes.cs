/// <summary>
/// The tech level of each unit line, and the player's age. The levels run from 1 to 4; a line at 0
/// gets no upgrade.
/// </summary>
public class TechLevelSet
{
  public int PlayerAge;
  public int INF_TechLevel;
  public int ARC_TechLevel;
  public int CAV_TechLevel;
  public int SIE_TechLevel;
  public int SPC_TechLevel;
  public int ARM_TechLevel;

  public TechLevelSet()
  {
  }

  /// <summary>
  /// Sets the age and every line to the same level.
  /// </summary>
  public TechLevelSet(int level)
  {
    PlayerAge = level;
    INF_TechLevel = level;
    ARC_TechLevel = level;
    CAV_TechLevel = level;
    SIE_TechLevel = level;
    SPC_TechLevel = level;
    ARM_TechLevel = level;
  }
}

public enum MiscTechType
{
  TechWAL,
  TechTOW,
}

/// <summary>
/// The stage of the game in which a unit is fielded.
/// </summary>
public enum EnumGameOfUnit
{
  Early,
  Mid,
  Late,
}

/// <summary>
/// A unit type and how many of it to spawn.
/// </summary>
public class UnitDataSet
{
  public string Unit;
  public int Count;

  public UnitDataSet(string unit, int count)
  {
    Unit = unit;
    Count = count;
  }
}

/// <summary>
/// The proto unit fields that the script modifies.
/// </summary>
public enum ModifyProtoUnitFields
{
  Hitpoints,
  HitpointRegen,
  MeleeDPS,
  RangedDPS,
  RangedDPSHack,
  RangedDPSPierce,
  RangedDPSCrush,
  Range,
  TrainPoints,
}

public enum TerrainPickerRegionType
{
  Greek,
}

public class TerrainData
{
  public string Name;
  public TerrainPickerRegionType Region;

  public TerrainData(string name, TerrainPickerRegionType region)
  {
    Name = name;
    Region = region;
  }
}

/// <summary>
/// The animals of a region.
/// </summary>
public class AnimalCollective
{
}
