using System;
using System.Collections.Generic;
using System.Globalization;

public partial class RMScript
{
  // Player tier, worked out by UtilsGT_PreInit
  private int _gtTier;
  private int _gtTierIndex;

  /// <summary>
  /// On elite or legendary, boosts the AI players of player 2's team; every AI player is then forced
  /// to the age in the "AIStartingAge" map variable.
  /// </summary>
  void CommonMapSetup(bool isRepeat, bool isElite, bool isLegendary)
  {
    if (isElite || isLegendary)
      AddSpecialEnemyBoosts(isElite, isLegendary, RandomMap.GetPlayerTeam(2), isRepeat);

    int age = RandomMap.VariableGet("AIStartingAge", 0);
    for (int i = 1; i < cNumberPlayers; i++)
    {
      if (!RandomMap.IsPlayerHuman(i))
        ForcePlayerAgeUp(i, age, isRepeat);
    }
  }

  /// <summary>
  /// The player's tier from the "PlayerLevel" map variable, capped at the max level; the array index
  /// is capped at the arrays' last entry.
  /// </summary>
  void UtilsGT_PreInit()
  {
    int level = Math.Min(RandomMap.VariableGet("PlayerLevel", _gtStartingPlayerLevel), _gtMaxPlayerLevel);
    _gtTier = (level - 1) / _gtLevelsPerTier + 1;
    _gtTierIndex = Math.Min(_gtTier - 1, _gtNuggetHp.Length - 1);
  }

  /// <summary>
  /// Sets the tier quest var and gives player 0's nugget guardian the tier's strength.
  /// </summary>
  void UtilsGT_Init()
  {
    CreateTrigger("UtilsGT_Tracking_" + _gtCurrentTrackingIndex++, true, true);
    TriggerEffect_QuestVarModify(_gtPlayerTier, "=", _gtTier);
    TriggerEffect_ModifyProtounit(0, "Qst_NuggetGuardian", ModifyProtoUnitFields.Hitpoints, _gtNuggetHp[_gtTierIndex], "Assign");
    TriggerEffect_ModifyProtounit(0, "Qst_NuggetGuardian", ModifyProtoUnitFields.MeleeDPS, _gtNuggetMeleeDps[_gtTierIndex], "Assign");
    TriggerEffect_ModifyProtounit(0, "Qst_NuggetGuardian", ModifyProtoUnitFields.RangedDPS, _gtNuggetRangedDps[_gtTierIndex], "Assign");
  }

  /// <summary>
  /// The area's centre as a trigger location "x,0,z"; "" for an area the map lacks.
  /// </summary>
  string UtilsAH_ConvertAreaToTriggerString(string area)
  {
    float x, z;
    if (!RandomMap.GetAreaCenter(area, out x, out z))
    {
      Error("Area " + area + " not found");
      return "";
    }
    return x.ToString(CultureInfo.InvariantCulture) + ",0," + z.ToString(CultureInfo.InvariantCulture);
  }

  void UtilsCT_ModifyUnitHealth(int playerId, string unit, float hitpoints, float regen)
  {
    CreateTrigger("UtilsCT_" + m_CurrentCTTriggerIndex++, true, true);
    TriggerEffect_ModifyProtounit(playerId, unit, ModifyProtoUnitFields.Hitpoints, hitpoints, "Add");
    TriggerEffect_ModifyProtounit(playerId, unit, ModifyProtoUnitFields.HitpointRegen, regen, "Add");
  }

  void UtilsCT_ModifyUnitRangedDPS(int playerId, string unit, float dps, float hack, float pierce, float crush)
  {
    CreateTrigger("UtilsCT_" + m_CurrentCTTriggerIndex++, true, true);
    TriggerEffect_ModifyProtounit(playerId, unit, ModifyProtoUnitFields.RangedDPS, dps, "Add");
    TriggerEffect_ModifyProtounit(playerId, unit, ModifyProtoUnitFields.RangedDPSHack, hack, "Add");
    TriggerEffect_ModifyProtounit(playerId, unit, ModifyProtoUnitFields.RangedDPSPierce, pierce, "Add");
    TriggerEffect_ModifyProtounit(playerId, unit, ModifyProtoUnitFields.RangedDPSCrush, crush, "Add");
  }

  void UtilsCT_ModifyUnitTrainTime(int playerId, List<string> units, float seconds)
  {
    CreateTrigger("UtilsCT_" + m_CurrentCTTriggerIndex++, true, true);
    foreach (string unit in units)
      TriggerEffect_ModifyProtounit(playerId, unit, ModifyProtoUnitFields.TrainPoints, seconds, "Add");
  }

  /// <summary>
  /// A new army and a trigger that waits interval seconds and the caller's conditions, which get
  /// the trigger's id; it then deploys each set at the spawn points and moves the army along the
  /// waypoints.
  /// </summary>
  void UtilsWA_ConditionalSpawnPatrol(float interval, int playerId, List<UnitDataSet> sets, Action<int> addConditions, List<string> waypoints, List<string> spawns)
  {
    int army = RandomMap.CreateArmy(playerId, "Patrol" + m_CurrentGroupIndex);
    int trigger = CreateTrigger("UtilsWA_Patrol_" + m_CurrentGroupIndex++, true, true);
    TriggerCondition_Timer(interval);
    addConditions(trigger);

    foreach (string spawn in spawns)
    {
      foreach (UnitDataSet set in sets)
        TriggerEffect_ArmyDeploy(playerId, army, set.Unit, spawn, set.Count, "false");
    }
    foreach (string waypoint in waypoints)
      AddTriggerEffect("ArmyMove", playerId, army, waypoint);
  }
}
