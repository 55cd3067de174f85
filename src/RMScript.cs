/*
 * Configures a quest map loaded from a scenario. Main checks the scenarioFile and QuestID
 * variables, fills the object replacement table, loads the scenario, places external objects, and
 * then runs PostInitSetup. PostInitSetup sets up the main player's techs and train times, gives
 * player 2 its techs and five armies, and then calls Spawns and BuildingTriggers. Each capture
 * trigger raises the quest variable villagescaptured, and that counter drives the per-stage timers
 * and patrol triggers. Conditions and effects go to the trigger created most recently, so each
 * CreateTrigger must come before the calls that fill it.
 */
using System;
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
  /// <summary>
  /// For every AI player on team nTeam, adds fortress health and activates wall and tower techs.
  /// Legendary adds extra fortress and guard tower buffs, and upgradeTech schedules timed tech
  /// upgrades for ages 1 to 4.
  /// </summary>
  void AddSpecialEnemyBoosts(bool bIsElite, bool bIsLegendary, int nTeam, bool upgradeTech)
  {
    // The loop starts at 1, so player index 0 is never boosted, even when it is on nTeam.
    for (int i = 1; i < cNumberPlayers; i++)
    {
      if (RandomMap.GetPlayerTeam(i) == nTeam && !RandomMap.IsPlayerHuman(i))
      {
        // The fortress health bonus applies at every difficulty. Only the ranged DPS change below
        // depends on legendary.
        UtilsCT_ModifyUnitHealth(i, UtilsCH_GetFortress(i), 15000.0F, 0.0F);
        if (bIsLegendary)
          UtilsCT_ModifyUnitRangedDPS(i, UtilsCH_GetFortress(i), 0.0F, 0.5F, 0.5F, 0.5F);

        if (bIsLegendary)
        {
          UtilsCT_ModifyUnitHealth(i, UtilsCH_GetGuardtower(i), 5000.0F, 0.0F);
          UtilsCT_ModifyUnitRangedDPS(i, UtilsCH_GetGuardtower(i), 0.0F, 0.5F, 0.5F, 0.5F);
        }

        // When the scenario variable is set, the age-S set replaces the per-age loop, even for
        // elite or legendary.
        if (RandomMap.VariableGet("SetWallsAndTowersToAgeS", false))
        {
          SetWallsAndTowersToAgeS(i);
        }
        else if (bIsElite || bIsLegendary)
        {
          // The tech status effects that follow are added to this trigger, so it must be created
          // first.
          CreateTrigger("p" + i + "setWallsAndTowersToAge4", true, true);

          // Ages 1 to 4 each add one wall tech and one tower tech, so each player gets eight tech
          // effects on its trigger.
          for (int age = 1; age <= 4; age++)
          {
            int wall = UtilsCH_GetMiscTechByTypeAndAge(i, MiscTechType.TechWAL, age);
            int tower = UtilsCH_GetMiscTechByTypeAndAge(i, MiscTechType.TechTOW, age);
            TriggerEffect_SetTechStatus(i, wall, m_TechStatusActive);
            TriggerEffect_SetTechStatus(i, tower, m_TechStatusActive);
          }
        }

        if (upgradeTech)
        {
          // The times are in seconds: 480, 900, 1200 and 1800 by default. Legendary halves each
          // one to 240, 450, 600 and 900.
          float eliteTimeStandardAge1 = 8 * 60;
          float eliteTimeStandardAge2 = 15 * 60;
          float eliteTimeStandardAge3 = 20 * 60;
          float eliteTimeStandardAge4 = 30 * 60;

          if (bIsLegendary)
          {
            eliteTimeStandardAge1 = 4 * 60;
            eliteTimeStandardAge2 = 7.50F * 60;
            eliteTimeStandardAge3 = 10 * 60;
            eliteTimeStandardAge4 = 15 * 60;
          }

          // Each age's tech level set is passed the time chosen above for that age.
          UtilsCH_UpgradeTech(i, new TechLevelSet(1), eliteTimeStandardAge1, true);
          UtilsCH_UpgradeTech(i, new TechLevelSet(2), eliteTimeStandardAge2, true);
          UtilsCH_UpgradeTech(i, new TechLevelSet(3), eliteTimeStandardAge3, true);
          UtilsCH_UpgradeTech(i, new TechLevelSet(4), eliteTimeStandardAge4, true);
        }
      }
    }
  }

  /// <summary>
  /// Sets this player's wall and tower techs to active, with a different set for civ 5 than for
  /// other civs. Tech 302 is set in both branches.
  /// </summary>
  private void SetWallsAndTowersToAgeS(int playerId)
  {
    // The player id in the name gives each player its own trigger. The tech effects below are
    // attached to it.
    CreateTrigger("p" + playerId + "setWallsAndTowersToAgeS", true, true);

    TriggerEffect_SetTechStatus(playerId, 53, m_TechStatusActive);
    TriggerEffect_SetTechStatus(playerId, 54, m_TechStatusActive);
    TriggerEffect_SetTechStatus(playerId, 268, m_TechStatusActive);

    // Civ 5 gets one trio of tech IDs and every other civ gets another, on top of the three IDs
    // set above.
    if (UtilsCH_IsCivMatching(playerId, 5))
    {
      TriggerEffect_SetTechStatus(playerId, 1502, m_TechStatusActive);
      TriggerEffect_SetTechStatus(playerId, 1503, m_TechStatusActive);
      TriggerEffect_SetTechStatus(playerId, 1504, m_TechStatusActive);
      TriggerEffect_SetTechStatus(playerId, 302, m_TechStatusActive);
    }
    else
    {
      TriggerEffect_SetTechStatus(playerId, 57, m_TechStatusActive);
      TriggerEffect_SetTechStatus(playerId, 58, m_TechStatusActive);
      TriggerEffect_SetTechStatus(playerId, 59, m_TechStatusActive);
      TriggerEffect_SetTechStatus(playerId, 302, m_TechStatusActive);
    }
  }

  /// <summary>
  /// Optionally upgrades techs to the given age, then creates a trigger that activates the age
  /// techs for ages 2 through age. For example, age 4 with a civ other than 2 or 5 activates ages
  /// 2, 3 and 4. Civ 2 activates none. Civ 5 activates none at age 2 but ages 2 and 3 at age 3.
  /// </summary>
  private void ForcePlayerAgeUp(int playerId, int age, bool upgradeTech)
  {
    // The upgrade runs before the age guard, so it still happens when age is below 1.
    if (upgradeTech)
      UtilsCH_UpgradeTech(playerId, new TechLevelSet(age));

    // Ages below 1 return before any trigger is created.
    if (age < 1)
      return;

    CreateTrigger("UtilsCeleste_Force_Age_" + age + "_P" + playerId, true, true, false, 4, false, false);

    // Skip over the first age
    for (int i = 2; i <= age; i++)
    {
      // This test does not depend on i, so the loop either breaks on its first pass or runs to
      // completion.
      if (UtilsCH_IsCivMatching(playerId, 2) || (age == 2 && UtilsCH_IsCivMatching(playerId, 5)))
        break;

      TriggerEffect_SetTechStatus(playerId, UtilsCH_GetAgeTechID(playerId, i), m_TechStatusActive);
    }
  }

  /// <summary>
  /// Runs the whole map build in order. Either failed check sets the status to 1.00 and returns
  /// before any terrain or scenario is loaded.
  /// </summary>
  public override void Main()
  {
    UtilsGT_PreInit();
    SetStatusText("", 0.01F);

    // A missing or empty scenarioFile stops the build here.
    string scenarioFile = VariableGet("scenarioFile", "");
    if (string.IsNullOrEmpty(scenarioFile))
    {
      SetStatusText("Failed to load. Invalid scenarioFile.", 1.00F);
      return;
    }

    // QuestID defaults to 0 when absent, which fails the at-least-1 check.
    if (VariableGet("QuestID", 0) < 1)
    {
      Error("QuestID is invalid!");
      SetStatusText("QuestID is invalid!", 1.00F);
      return;
    }

    Info("MAP DATA: scen:[" + scenarioFile + "]");

    // Fills the replacement table before InitializeFromScenario loads the scenario's objects.
    PreInitSetup();

    GetTerrain("Greek Inland");

    RandomMap.InitializeFromScenario(scenarioFile);
    RandomMap.SetSkipBeautify(true);


    // class setup after loading terrain in case we want to use water height
    Class questTargets = new Class("questTargets");

    // constraints
    ClassDistanceConstraint avoidQuestTargets = new ClassDistanceConstraint("quest target constraint", questTargets, 30.0f);

    // place the external objects after loading the terrain
    PlaceExternalObjects(questTargets, 0);

    // Runs after the external objects are placed and before PostInitSetup adds the quest triggers.
    UtilsGT_Init();

    // init stuff
    PostInitSetup();

    // This point is reached only when every setup step above has returned.
    SetStatusText("Done.", 1.00F);
  }

  /// <summary>
  /// Maps scenario object names to replacement types. Two sources each map to CustomSiegeBuilding,
  /// and two to CustomBarracks.
  /// </summary>
  void PreInitSetup()
  {
    RandomMap.AddObjectReplacement("Pe_Inf_Sparabara", "Npc_SP_Swordsman");
    RandomMap.AddObjectReplacement("Pe_Spc_Magus", "CustomPriest");
    RandomMap.AddObjectReplacement("Pe_Inf_Immortal", "Pe_Arc_ScythianArcher_E");
    RandomMap.AddObjectReplacement("Pe_Bldg_GuardTower", "NoConvertTower");
    RandomMap.AddObjectReplacement("Eg_Van_NomadTent2", "CustomSiegeBuilding");
    RandomMap.AddObjectReplacement("Pe_Bldg_Armory", "CustomSiegeBuilding");
    RandomMap.AddObjectReplacement("NPC_Badari_SlingerRange", "CustomArcheryRange");
    RandomMap.AddObjectReplacement("NPC_Badari_Barracks", "CustomBarracks");
    RandomMap.AddObjectReplacement("Pe_Bldg_Stables", "CustomStables");
    RandomMap.AddObjectReplacement("Pe_Bldg_Barracks", "CustomBarracks");
  }
  /// <summary>
  /// Reads the difficulty flags, settles the main player, and sets up techs and armies. It fills
  /// the _loc and _army fields, which Spawns and BuildingTriggers read, so both of those calls must
  /// stay last.
  /// </summary>
  void PostInitSetup()
  {
    // declare variables
    bool IsREPEAT = RandomMap.VariableGet("IsREPEAT", false);
    // Each flag defaults to false when the variable is absent.
    bool bIsELITE = RandomMap.VariableGet("bIsELITE", false);
    bool IsLEGENDARY = RandomMap.VariableGet("IsLEGENDARY", false);
    Info("MAP SETTINGS: bIsREPEAT:[" + IsREPEAT + "], bIsELITE:[" + bIsELITE + "], bIsLEGENDARY:[" + IsLEGENDARY + "], region:[" + region + "]");

    // setup players
    int MainPlayerID = RandomMap.VariableGet("MainPlayerID", -1);
    // -1 is the default when MainPlayerID is not set, and it falls back to player 1.
    if (MainPlayerID == -1)
    {
      Info("No MainPlayerID specified, defaulting to 1");
      MainPlayerID = 1;
    }
    Info("PLAYER INFO: MainPlayerID:[" + MainPlayerID + "]");

    CommonMapSetup(IsREPEAT, bIsELITE, IsLEGENDARY);

    // The area trigger strings are stored in fields because Spawns deploys the armies to these
    // areas.
    _locQuestAreaA = UtilsAH_ConvertAreaToTriggerString("Quest_Area_A");
    _locQuestAreaB = UtilsAH_ConvertAreaToTriggerString("Quest_Area_B");
    _locQuestAreaC = UtilsAH_ConvertAreaToTriggerString("Quest_Area_C");
    _locQuestAreaD = UtilsAH_ConvertAreaToTriggerString("Quest_Area_D");
    _locQuestAreaE = UtilsAH_ConvertAreaToTriggerString("Quest_Area_E");
    _locPlayer2 = UtilsAH_ConvertAreaToTriggerString("Player2");

    // All civ techs are disabled first, and then level 4 is applied to the age and to every unit
    // category. The main player therefore starts from exactly this tech set.
    UtilsCH_DisableAllCivTech(MainPlayerID);
    TechLevelSet civSet = new TechLevelSet()
    {
      PlayerAge = 4,
      INF_TechLevel = 4,
      ARC_TechLevel = 4,
      CAV_TechLevel = 4,
      SIE_TechLevel = 4,
      SPC_TechLevel = 4,
      ARM_TechLevel = 4,
    };
    // Applies the level-4 set built above to the main player.
    UtilsCH_UpgradeTech(MainPlayerID, civSet);

    // Reduce unit train time.
    UtilsCT_ModifyUnitTrainTime(MainPlayerID, UtilsCH_GetInfantryMilitaryUnits(1), -4.0F);
    // Negative amounts shorten training. Archery and cavalry each lose 8, infantry loses 4 and
    // special units lose 12.
    UtilsCT_ModifyUnitTrainTime(MainPlayerID, UtilsCH_GetArcheryMilitaryUnits(1), -8.0F);
    UtilsCT_ModifyUnitTrainTime(MainPlayerID, UtilsCH_GetCavalryMilitaryUnits(1), -8.0F);
    UtilsCT_ModifyUnitTrainTime(MainPlayerID, UtilsCH_GetSpecialMilitaryUnits(1), -12.0F);

    // Reduce elephant unit train time.
    UtilsCT_ModifyUnitTrainTime(MainPlayerID, new List<string>() { "Eg_Arc_ElephantArcher", "Eg_Cav_WarElephant" }, -8.0F);

    // Siege Tower Train Time.
    CreateTrigger("speedsiege", true, true, false, 4, false, false);
    // "Assign" sets the train points to 4 instead of adding to them. The effect belongs to the
    // speedsiege trigger created just above.
    TriggerEffect_ModifyProtounit(1, UtilsCH_GetCivUnitBuiltBy_SIE01(1, 3, 3), ModifyProtoUnitFields.TrainPoints, 4.0f, "Assign");

    // The player 2 tech activations that follow are attached to this Prep trigger.
    CreateTrigger("Prep", true, true);

    // m_TechStatusActive is 2, and every tech change in this class sets that status.
    TriggerEffect_SetTechStatus(2, 1304, m_TechStatusActive);
    TriggerEffect_SetTechStatus(2, 1305, m_TechStatusActive);
    TriggerEffect_SetTechStatus(2, 1306, m_TechStatusActive);
    TriggerEffect_SetTechStatus(2, 1307, m_TechStatusActive);
    TriggerEffect_SetTechStatus(2, 871, m_TechStatusActive);
    TriggerEffect_SetTechStatus(2, 1294, m_TechStatusActive);
    TriggerEffect_SetTechStatus(2, 1296, m_TechStatusActive);
    TriggerEffect_SetTechStatus(2, 1299, m_TechStatusActive);

    // boost guard towers range
    TriggerEffect_ModifyProtounit(2, "Pe_Bldg_GuardTower", ModifyProtoUnitFields.Range, 25.0f, "Assign");

    // All five armies belong to player 2. They are created before Spawns deploys into them and
    // before BuildingTriggers checks whether they are dead.
    _army1 = RandomMap.CreateArmy(2, "Army1");
    _army2 = RandomMap.CreateArmy(2, "Army2");
    _army3 = RandomMap.CreateArmy(2, "Army3");
    _army4 = RandomMap.CreateArmy(2, "Army4");
    _army5 = RandomMap.CreateArmy(2, "Army5");

    // Creates the deployments and the three patrols.
    Spawns();

    // Creates the capture triggers, which end by calling CustomTimers.
    BuildingTriggers();
  }
  void Spawns()
  {
    // Every deployment below is attached to this single DeployArmies trigger.
    CreateTrigger("DeployArmies", true, true);

    // Army 1 holds the A-area defenders, and BuildingUnitTrigger6 waits for it to die.
    TriggerEffect_ArmyDeploy(2, _army1, "Pe_Inf_Sparabara", _locQuestAreaA, RandomMap.RandInt(2, 4), "false");
    TriggerEffect_ArmyDeploy(2, _army1, "Pe_Inf_Spearman", _locQuestAreaA, RandomMap.RandInt(2, 4), "false");

    // Random unit types are drawn per call, so the two early picks can differ or repeat.
    TriggerEffect_ArmyDeploy(2, _army2, GetRandomUnit(2, EnumGameOfUnit.Early), _locQuestAreaB, RandomMap.RandInt(3, 5), "false");
    TriggerEffect_ArmyDeploy(2, _army2, GetRandomUnit(2, EnumGameOfUnit.Early), _locQuestAreaB, RandomMap.RandInt(3, 5), "false");
    // A 1-or-2 roll chooses between two archer types for this group.
    TriggerEffect_ArmyDeploy(2, _army2, RandomMap.RandInt(1, 2) == 1 ? "Pe_Arc_Bowman" : "Pe_Arc_Takabara", _locQuestAreaB, RandomMap.RandInt(2, 4), "false");
    TriggerEffect_ArmyDeploy(2, _army2, GetRandomUnit(2, EnumGameOfUnit.Mid), _locQuestAreaB, RandomMap.RandInt(1, 2), "false");

    // Army 3 in area C guards the second capture, BuildingUnitTrigger2.
    TriggerEffect_ArmyDeploy(2, _army3, "Pe_Spc_Magus", _locQuestAreaC, RandomMap.RandInt(1, 2), "false");
    TriggerEffect_ArmyDeploy(2, _army3, GetRandomUnit(2, EnumGameOfUnit.Early), _locQuestAreaC, RandomMap.RandInt(4, 7), "false");
    TriggerEffect_ArmyDeploy(2, _army3, GetRandomUnit(2, EnumGameOfUnit.Early), _locQuestAreaC, RandomMap.RandInt(4, 7), "false");
    TriggerEffect_ArmyDeploy(2, _army3, GetRandomUnit(2, EnumGameOfUnit.Mid), _locQuestAreaC, RandomMap.RandInt(2, 4), "false");
    TriggerEffect_ArmyDeploy(2, _army3, GetRandomUnit(2, EnumGameOfUnit.Mid), _locQuestAreaC, RandomMap.RandInt(2, 4), "false");

    // Army 4 in area D guards BuildingUnitTrigger3.
    TriggerEffect_ArmyDeploy(2, _army4, GetRandomUnit(2, EnumGameOfUnit.Early), _locQuestAreaD, RandomMap.RandInt(2, 5), "false");
    TriggerEffect_ArmyDeploy(2, _army4, GetRandomUnit(2, EnumGameOfUnit.Early), _locQuestAreaD, RandomMap.RandInt(2, 5), "false");
    TriggerEffect_ArmyDeploy(2, _army4, GetRandomUnit(2, EnumGameOfUnit.Early), _locQuestAreaD, RandomMap.RandInt(2, 5), "false");
    TriggerEffect_ArmyDeploy(2, _army4, GetRandomUnit(2, EnumGameOfUnit.Mid), _locQuestAreaD, RandomMap.RandInt(1, 3), "false");
    TriggerEffect_ArmyDeploy(2, _army4, GetRandomUnit(2, EnumGameOfUnit.Mid), _locQuestAreaD, RandomMap.RandInt(1, 3), "false");
    TriggerEffect_ArmyDeploy(2, _army4, GetRandomUnit(2, EnumGameOfUnit.Late), _locQuestAreaD, RandomMap.RandInt(1, 2), "false");

    // Army 5 is the largest army and guards the final building capture, BuildingUnitTrigger4.
    TriggerEffect_ArmyDeploy(2, _army5, GetRandomUnit(2, EnumGameOfUnit.Early), _locQuestAreaE, RandomMap.RandInt(6, 8), "false");
    TriggerEffect_ArmyDeploy(2, _army5, GetRandomUnit(2, EnumGameOfUnit.Early), _locQuestAreaE, RandomMap.RandInt(6, 8), "false");
    TriggerEffect_ArmyDeploy(2, _army5, GetRandomUnit(2, EnumGameOfUnit.Early), _locQuestAreaE, RandomMap.RandInt(6, 10), "false");
    TriggerEffect_ArmyDeploy(2, _army5, GetRandomUnit(2, EnumGameOfUnit.Mid), _locQuestAreaE, RandomMap.RandInt(5, 10), "false");
    TriggerEffect_ArmyDeploy(2, _army5, GetRandomUnit(2, EnumGameOfUnit.Mid), _locQuestAreaE, RandomMap.RandInt(5, 10), "false");
    TriggerEffect_ArmyDeploy(2, _army5, "Pe_Cav_Cataphract", _locQuestAreaE, RandomMap.RandInt(3, 6), "false");
    TriggerEffect_ArmyDeploy(2, _army5, "Pe_Sie_WarWagon", _locQuestAreaE, RandomMap.RandInt(1, 3), "false");
    // These groups are also added to _army5 but are deployed at the Player2 area.
    // BuildingUnitTrigger4's army check covers them as well.
    TriggerEffect_ArmyDeploy(2, _army5, GetRandomUnit(2, EnumGameOfUnit.Early), _locPlayer2, RandomMap.RandInt(6, 8), "false");
    TriggerEffect_ArmyDeploy(2, _army5, GetRandomUnit(2, EnumGameOfUnit.Early), _locPlayer2, RandomMap.RandInt(6, 10), "false");
    TriggerEffect_ArmyDeploy(2, _army5, GetRandomUnit(2, EnumGameOfUnit.Mid), _locPlayer2, RandomMap.RandInt(5, 10), "false");
    TriggerEffect_ArmyDeploy(2, _army5, GetRandomUnit(2, EnumGameOfUnit.Mid), _locPlayer2, RandomMap.RandInt(5, 10), "false");
    TriggerEffect_ArmyDeploy(2, _army5, "Pe_Cav_Cataphract", _locPlayer2, RandomMap.RandInt(4, 8), "false");
    TriggerEffect_ArmyDeploy(2, _army5, "Pe_Sie_WarWagon", _locPlayer2, RandomMap.RandInt(1, 4), "false");

    // Only stages 1 to 3 are registered, which matches the stages FinishPatrol accepts.
    ProcessFirstPatrol();
    ProcessSecondPatrol();
    ProcessThirdPatrol();
  }

  /// <summary>
  /// Builds three random unit groups for player 7 and registers them as the stage 1 patrol.
  /// </summary>
  void ProcessFirstPatrol()
  {
    List<UnitDataSet> patrolUnits = new List<UnitDataSet>
    {
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Early), RandomMap.RandInt(2, 5)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Early), RandomMap.RandInt(2, 5)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Mid), RandomMap.RandInt(1, 4)),
    };

    FinishPatrol(patrolUnits, 1);
  }

  /// <summary>
  /// The stage 2 patrol adds mid units, a fixed Magus group and one late unit group.
  /// </summary>
  void ProcessSecondPatrol()
  {
    List<UnitDataSet> patrolUnits = new List<UnitDataSet>
    {
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Early), RandomMap.RandInt(3, 7)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Early), RandomMap.RandInt(3, 7)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Mid), RandomMap.RandInt(1, 5)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Mid), RandomMap.RandInt(1, 5)),
        new UnitDataSet("Pe_Spc_Magus", RandomMap.RandInt(1, 3)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Late), RandomMap.RandInt(1, 2)),
    };

    FinishPatrol(patrolUnits, 2);
  }

  /// <summary>
  /// The stage 3 patrol is the largest of the three, with three early, three mid and two late
  /// groups.
  /// </summary>
  void ProcessThirdPatrol()
  {
    List<UnitDataSet> patrolUnits = new List<UnitDataSet>
    {
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Early), RandomMap.RandInt(3, 6)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Early), RandomMap.RandInt(3, 6)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Early), RandomMap.RandInt(3, 6)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Mid), RandomMap.RandInt(2, 5)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Mid), RandomMap.RandInt(2, 5)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Mid), RandomMap.RandInt(2, 5)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Late), RandomMap.RandInt(1, 2)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Late), RandomMap.RandInt(1, 2)),
    };

    FinishPatrol(patrolUnits, 3);
  }

  /// <summary>
  /// Builds a player 7 patrol only when the 1-or-2 roll comes up 2, and returns otherwise.
  /// </summary>
  void ProcessFourthPatrol()
  {
    if (RandomMap.RandInt(1, 2) != 2)
      return;

    List<UnitDataSet> patrolUnits = new List<UnitDataSet>
    {
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Early), RandomMap.RandInt(7, 9)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Mid), RandomMap.RandInt(4, 6)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Late), RandomMap.RandInt(1, 2)),
        new UnitDataSet(GetRandomUnit(7, EnumGameOfUnit.Late), RandomMap.RandInt(1, 2)),
    };

    FinishPatrol(patrolUnits, 4);
  }

  /// <summary>
  /// Maps the stage number to an area pair and a time threshold, then registers a player 7 patrol
  /// triggered at that stage. For example, at stage 1 with a drawn time of 15, the patrol becomes
  /// due once villagescaptured is 1 and Timer1 has raised time1 to at least 15.
  /// </summary>
  void FinishPatrol(List<UnitDataSet> thisList, int upTo)
  {
    string thisStart;
    string thisEnd;
    // Each stage reads a different quest area plus a different player area.
    switch (upTo)
    {
      case 1:
        thisStart = UtilsAH_ConvertAreaToTriggerString("Quest_Area_A");
        thisEnd = UtilsAH_ConvertAreaToTriggerString("Player1");
        break;
      case 2:
        thisStart = UtilsAH_ConvertAreaToTriggerString("Quest_Area_B");
        thisEnd = UtilsAH_ConvertAreaToTriggerString("Player3");
        break;
      case 3:
        thisStart = UtilsAH_ConvertAreaToTriggerString("Quest_Area_C");
        thisEnd = UtilsAH_ConvertAreaToTriggerString("Player4");
        break;
      default:
        // Any stage outside 1 to 3 throws, so no patrol is registered for it.
        throw new Exception("Must be between 1 and 3");
    }

    // The first stage waits 10 to 20 timer ticks, and later stages wait 20 to 50.
    int time = upTo == 1 ? RandomMap.RandInt(10, 20) : RandomMap.RandInt(20, 50);


    UtilsWA_ConditionalSpawnPatrol(5.0f, 7, thisList, delegate (int thisTrigger)
    {
      // Switches to the patrol's trigger so the two conditions below attach to it rather than to
      // the current trigger.
      RandomMap.SwitchToTrigger(thisTrigger);
      // The equality test ties this patrol to exactly one capture stage.
      TriggerCondition_QuestVarCheck("villagescaptured", "==", upTo);
      TriggerCondition_QuestVarCheck("time" + upTo, ">=", time);
    }, new List<string>() { thisEnd }, new List<string>() { thisStart });
  }

  /// <summary>
  /// Each capture trigger waits for its listed units and army to be dead. It then converts that
  /// area's objects to player 1, creates a counter object, grants resources on most triggers and
  /// adds 1 to villagescaptured. Trigger 5 makes units 0 to 7 invulnerable, and trigger 6 reverses
  /// this once army 1 is dead.
  /// </summary>
  void BuildingTriggers()
  {
    CreateTrigger("BuildingUnitTrigger1", true, true);

    // The first capture needs only army 2 to be dead, with no unit conditions.
    TriggerCondition_ArmyIsDead(2, _army2);

    // Area F
    TriggerEffect_Convert(226, 1);
    TriggerEffect_Convert(14, 1);
    TriggerEffect_Convert(13, 1);
    TriggerEffect_Convert(18, 1);
    TriggerEffect_Convert(11, 1);  //farm
    TriggerEffect_Convert(8, 1);   //farm
    TriggerEffect_Convert(10, 1);   //farm
    TriggerEffect_Convert(9, 1);   //farm
    TriggerEffect_Convert(12, 1);   //farm
    TriggerEffect_Convert(16, 1);   //farm
    TriggerEffect_Convert(15, 1);   //farm
    TriggerEffect_Convert(17, 1);   //farm

    // Every capture creates a Qst_CounterObject for player 1 at 40,0,40.
    TriggerEffect_UnitCreate(1, "Qst_CounterObject", "40,0,40");
    TriggerEffect_GrantResources(1, "food", 2000);
    TriggerEffect_GrantResources(1, "wood", 2000);
    TriggerEffect_GrantResources(1, "gold", 2000);

    // This increment moves the stage, which switches the active Timer and patrol conditions.
    TriggerEffect_QuestVarModify("villagescaptured", "+", 1);



    CreateTrigger("BuildingUnitTrigger2", true, true);

    // Besides army 3, these four units must be dead before area G is converted.
    TriggerCondition_IsDead(26);
    TriggerCondition_IsDead(27);
    TriggerCondition_IsDead(25);
    TriggerCondition_IsDead(21);

    TriggerCondition_ArmyIsDead(2, _army3);

    // Area G
    TriggerEffect_Convert(22, 1);
    TriggerEffect_Convert(24, 1);
    TriggerEffect_Convert(23, 1);

    TriggerEffect_Convert(28, 1);//farm
    TriggerEffect_Convert(30, 1);//farm

    TriggerEffect_Convert(31, 1);//farm
    TriggerEffect_Convert(32, 1);//farm
    TriggerEffect_Convert(33, 1);//farm
    TriggerEffect_Convert(23, 1);//farm
    TriggerEffect_Convert(29, 1);//farm
    TriggerEffect_Convert(51, 1);//farm
    TriggerEffect_Convert(20, 1);//farm
    TriggerEffect_Convert(19, 1);//farm

    TriggerEffect_UnitCreate(1, "Qst_CounterObject", "40,0,40");
    TriggerEffect_GrantResources(1, "food", 3000);
    TriggerEffect_GrantResources(1, "wood", 2000);
    TriggerEffect_GrantResources(1, "gold", 3000);

    TriggerEffect_QuestVarModify("villagescaptured", "+", 1);

    // The roll decides how many bonus techs the capture grants. A 1 activates only 316, a 2 adds
    // 436, and a 3 adds 436 and 779.
    int extraTech = RandomMap.RandInt(1, 3);
    TriggerEffect_SetTechStatus(1, 316, m_TechStatusActive);
    if (extraTech >= 2)
      TriggerEffect_SetTechStatus(1, 436, m_TechStatusActive);
    if (extraTech == 3)
      TriggerEffect_SetTechStatus(1, 779, m_TechStatusActive);



    CreateTrigger("BuildingUnitTrigger3", true, true);

    // Five units and army 4 must be dead before area H is converted.
    TriggerCondition_IsDead(50);
    TriggerCondition_IsDead(229);
    TriggerCondition_IsDead(53);
    TriggerCondition_IsDead(230);
    TriggerCondition_IsDead(52);

    TriggerCondition_ArmyIsDead(2, _army4);

    // Area H
    TriggerEffect_Convert(215, 1);
    TriggerEffect_Convert(48, 1);
    TriggerEffect_Convert(216, 1);
    TriggerEffect_Convert(39, 1);

    TriggerEffect_Convert(218, 1);//farm
    TriggerEffect_Convert(219, 1);//farm
    TriggerEffect_Convert(227, 1);//farm
    TriggerEffect_Convert(221, 1);//farm
    TriggerEffect_Convert(222, 1);//farm
    TriggerEffect_Convert(225, 1);//farm
    TriggerEffect_Convert(224, 1);//farm
    TriggerEffect_Convert(223, 1);//farm
    TriggerEffect_Convert(217, 1);//farm
    TriggerEffect_Convert(220, 1);//farm

    TriggerEffect_QuestVarModify("villagescaptured", "+", 1);
    TriggerEffect_UnitCreate(1, "Qst_CounterObject", "40,0,40");

    // Elite grants 5000 of each resource, and any other setting grants 3000.
    if (RandomMap.VariableGet("bIsELITE", false))
    {
      TriggerEffect_GrantResources(1, "food", 5000);
      TriggerEffect_GrantResources(1, "wood", 5000);
      TriggerEffect_GrantResources(1, "gold", 5000);
    }
    else
    {
      TriggerEffect_GrantResources(1, "food", 3000);
      TriggerEffect_GrantResources(1, "wood", 3000);
      TriggerEffect_GrantResources(1, "gold", 3000);
    }



    CreateTrigger("BuildingUnitTrigger4", true, true);

    // This is the longest unit list. All fifteen units, army 5 and every player 2 tower must be
    // gone.
    TriggerCondition_IsDead(128);
    TriggerCondition_IsDead(76);
    TriggerCondition_IsDead(74);
    TriggerCondition_IsDead(73);
    TriggerCondition_IsDead(123);
    TriggerCondition_IsDead(70);
    TriggerCondition_IsDead(127);
    TriggerCondition_IsDead(126);
    TriggerCondition_IsDead(68);
    TriggerCondition_IsDead(124);
    TriggerCondition_IsDead(49);
    TriggerCondition_IsDead(228);
    TriggerCondition_IsDead(67);
    TriggerCondition_IsDead(238);
    TriggerCondition_IsDead(237);

    TriggerCondition_ArmyIsDead(2, _army5);



    // Counts player 2's tower units, so this capture waits until none remain.
    TriggerCondition_PlayerUnitCount(2, "UnitTypeBldgTower", "==", 0);

    // Area I
    TriggerEffect_Convert(180, 1);
    TriggerEffect_Convert(178, 1);
    TriggerEffect_Convert(233, 1);

    TriggerEffect_Convert(190, 1);//farm
    TriggerEffect_Convert(195, 1);//farm
    TriggerEffect_Convert(188, 1);//farm
    TriggerEffect_Convert(183, 1);//farm
    TriggerEffect_Convert(168, 1);//farm
    TriggerEffect_Convert(194, 1);//farm
    TriggerEffect_Convert(174, 1);//farm
    TriggerEffect_Convert(167, 1);//farm
    TriggerEffect_Convert(191, 1);//farm
    TriggerEffect_Convert(176, 1);//farm
    TriggerEffect_Convert(175, 1);//farm
    TriggerEffect_Convert(184, 1);//farm
    TriggerEffect_Convert(189, 1);//farm
    TriggerEffect_Convert(187, 1);//farm
    TriggerEffect_Convert(193, 1);//farm
    TriggerEffect_Convert(196, 1);//farm
    TriggerEffect_Convert(185, 1);//farm
    TriggerEffect_Convert(181, 1);//farm

    // This capture grants no resources, only the counter object and the stage increment.
    TriggerEffect_UnitCreate(1, "Qst_CounterObject", "40,0,40");
    TriggerEffect_QuestVarModify("villagescaptured", "+", 1);



    // Trigger 5 has no conditions and protects units 0 through 7.
    CreateTrigger("BuildingUnitTrigger5", true, true);
    for (int u = 0; u <= 7; u++)
      TriggerEffect_UnitMakeInvulnerable(u, "true");

    // Trigger 6 waits for army 1, then lifts the protection on units 0 to 7 and converts them to
    // player 1. Each unit loses its invulnerability before it is converted.
    CreateTrigger("BuildingUnitTrigger6", true, true, false, 4, false, false);
    TriggerCondition_ArmyIsDead(2, _army1);
    for (int u = 0; u <= 7; u++)
    {
      TriggerEffect_UnitMakeInvulnerable(u, "false");
      TriggerEffect_Convert(u, 1);
    }
    TriggerEffect_UnitCreate(1, "Qst_CounterObject", "40,0,40");

    TriggerEffect_GrantResources(1, "food", 500);
    TriggerEffect_GrantResources(1, "wood", 300);
    TriggerEffect_GrantResources(1, "gold", 500);

    // With six capture triggers that increment villagescaptured, the counter can reach 5 through
    // the five ones.
    TriggerEffect_QuestVarModify("villagescaptured", "+", 1);

    // Registers the stage timers last, after every trigger that raises the counter.
    CustomTimers();
  }

  /// <summary>
  /// Creates five timers. Timer i adds 1 to time i on each firing of its 1.0 timer, but only while
  /// villagescaptured equals i. For example, after the second capture only time2 grows, which is
  /// what the stage 2 patrol in FinishPatrol checks.
  /// </summary>
  void CustomTimers()
  {
    for (int i = 1; i <= 5; i++)
    {
      CreateTrigger("Timer" + i, true, true, true, 4, false, false);
      TriggerCondition_QuestVarCheck("villagescaptured", "==", i);
      TriggerCondition_Timer(1.0f);
      TriggerEffect_QuestVarModify("time" + i, "+", 1);
    }
  }

  // Terrains list.
  public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();

  // Regional Animal
  public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();

  private string m_PopupTextResourceBonus = "{61954}";

  // Current trigger
  private int m_CurrentCTTriggerIndex = 1001;

  // Current trigger
  private int m_CurrentCHTriggerIndex = 1001;

  // Tech status
  private int m_TechStatusActive = 2;
  /// <summary>
  /// 1 is the obtainable status, next to 2 for active.
  /// </summary>
  private int m_TechStatusObtainable = 1;

  // Tech Data for G:T icons
  private int[] m_TechData_Start = {74, 113, 780, 833, 1916, 1420, 1576, 2364};

  /// <summary>
  /// Eight rows of three tech IDs each. This matches the eight entries of m_TechData_Start and the
  /// row count of the two tables below.
  /// </summary>
  private int[,] m_TechData_Age = {
    {0, 1, 2},
    {110, 111, 112},
    {773, 774, 775},
    {830, 831, 832},
    {1917, 1918, 1919},
    {1483, 1418, 1419},
    {1573, 1574, 1575},
    {2365, 2366, 2367}};

  private int[,] m_TechData_ChampionAge = {
    {0, 1498, 1179},
    {110, 111, 112},
    {1777, 1499, 1181},
    {1757, 1500, 1180},
    {1917, 1992, 1993},
    {1483, 1501, 1505},
    {1744, 1646, 1648},
    {2365, 2467, 2468}};

  /// <summary>
  /// Unlike the two tables above, most entries here are -1.
  /// </summary>
  private int[,] m_TechData_DummyAge = {
    {-1, -1, -1},
    {442, 443, 444},
    {-1, -1, -1},
    {-1, -1, -1},
    {-1, -1, -1},
    {1484, -1, -1},
    {-1, -1, -1},
    {-1, -1, -1}};

  // Gold Town Data Variables
  private int _gtCurrentTrackingIndex = 1001;

  /// <summary>
  /// 40 levels at 5 per tier gives 8 tiers.
  /// </summary>
  private readonly int _gtLevelsPerTier = 5;
  private readonly int _gtMaxPlayerLevel = 40;
  /// <summary>
  /// The nugget HP, melee DPS and ranged DPS arrays each hold five values and are read by the same
  /// position.
  /// </summary>
  private readonly float[] _gtNuggetHp = {150.0f, 180.0f, 225.0f, 450.0f, 700.0f};
  private readonly float[] _gtNuggetMeleeDps = {0.18f, 0.18f, 0.27f, 0.55f, 0.70f};
  private readonly float[] _gtNuggetRangedDps = {0.15f, 0.15f, 0.27f, 0.55f, 0.70f};
  private readonly string _gtPlayerTier = "GT_PlayerTier";
  private readonly int _gtStartingPlayerLevel = 20;

  // Trigger Index
  private int m_CurrentCampIndex = 1001;
  private int m_CurrentGroupIndex = 1001;
  private int m_CurrentForceCompleteIndex = 1;
  private int m_CurrentObjectIndex = 1;
  private int m_CurrentAreaIndex = 1;

  // Challenge Max Pop Setting
  private int m_MaxPopAllowed = 180;
}
