public partial class RMScript
{
  // Trigger locations of the quest areas, as "x,0,z"
  private string _locQuestAreaA;
  private string _locQuestAreaB;
  private string _locQuestAreaC;
  private string _locQuestAreaD;
  private string _locQuestAreaE;
  private string _locPlayer2;

  // Enemy armies, one a village
  private int _army1;
  private int _army2;
  private int _army3;
  private int _army4;
  private int _army5;

  // Region of the picked terrain
  private TerrainPickerRegionType region;

  /// <summary>
  /// The only terrain this constructor registers is "Greek Inland" with the Greek region, so
  /// GetTerrain can only resolve that name from what is added here.
  /// </summary>
  public RMScript()
  {
    terrainList.Add("Greek Inland", new TerrainData("Greek Inland", TerrainPickerRegionType.Greek));
  }

  /// <summary>
  /// Picks a terrain from terrainList by name and sets the map's region from it.
  /// </summary>
  TerrainData GetTerrain(string name)
  {
    // Besides returning the data, this lookup overwrites region, so code that reads region depends
    // on GetTerrain having been called first.
    TerrainData terrain = terrainList[name];
    region = terrain.Region;
    return terrain;
  }

  // Conditions, added to the current trigger

  void TriggerCondition_ArmyIsDead(int player, int army)
  {
    AddTriggerCondition("ArmyIsDead", player, army);
  }

  void TriggerCondition_IsDead(int unitId)
  {
    AddTriggerCondition("IsDead", unitId);
  }

  void TriggerCondition_PlayerUnitCount(int player, string unitType, string op, int count)
  {
    // The comparison op, such as "==", goes through as a string and is not checked here.
    AddTriggerCondition("PlayerUnitCount", player, unitType, op, count);
  }

  void TriggerCondition_QuestVarCheck(string name, string op, int value)
  {
    AddTriggerCondition("QuestVarCheck", name, op, value);
  }

  void TriggerCondition_Timer(float seconds)
  {
    // The float prints with invariant culture and without a fraction when whole, so 5 seconds
    // shows as "Timer(5)".
    AddTriggerCondition("Timer", seconds);
  }

  // Effects, added to the current trigger

  void TriggerEffect_ArmyDeploy(int player, int army, string unit, string location, int count, string flag)
  {
    // The flag is a string, not a bool; UtilsWA_ConditionalSpawnPatrol passes "false".
    AddTriggerEffect("ArmyDeploy", player, army, unit, location, count, flag);
  }

  void TriggerEffect_Convert(int unitId, int player)
  {
    AddTriggerEffect("Convert", unitId, player);
  }

  void TriggerEffect_GrantResources(int player, string resource, int amount)
  {
    AddTriggerEffect("GrantResources", player, resource, amount);
  }

  void TriggerEffect_ModifyProtounit(int player, string unit, ModifyProtoUnitFields field, float value, string mode)
  {
    // The field is recorded as the enum and prints by name, e.g. "ModifyProtounit(2,
    // Pe_Bldg_GuardTower, Range, 25, Assign)"; mode is a string such as "Assign" or "Add".
    AddTriggerEffect("ModifyProtounit", player, unit, field, value, mode);
  }

  void TriggerEffect_QuestVarModify(string name, string op, int value)
  {
    AddTriggerEffect("QuestVarModify", name, op, value);
  }

  void TriggerEffect_SetTechStatus(int player, int techId, int status)
  {
    // UtilsCH_DisableAllCivTech passes status 0 and UtilsCH_UpgradeTech passes m_TechStatusActive.
    AddTriggerEffect("SetTechStatus", player, techId, status);
  }

  void TriggerEffect_UnitCreate(int player, string unit, string location)
  {
    AddTriggerEffect("UnitCreate", player, unit, location);
  }

  void TriggerEffect_UnitMakeInvulnerable(int unitId, string invulnerable)
  {
    // The invulnerable value is passed as a string, not a bool.
    AddTriggerEffect("UnitMakeInvulnerable", unitId, invulnerable);
  }
}
