/*
 * Xunit tests run the whole script the way the game would, on the sample scenario quest.scn,
 * through Run. Run resets the map variables, applies name=value overrides and captures the
 * console. The tests then inspect the static RandomMap lists, finding triggers by exact name or by
 * prefix and comparing conditions and effects through TriggerItem.ToString. Where the script draws
 * counts with RandInt, the tests check ranges instead of exact values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RMScriptTests
{
  static readonly string Scenario = Path.Combine(AppContext.BaseDirectory, "quest.scn");

  /// <summary>
  /// Runs the script as the game would, on the sample scenario with QuestID 1 unless vars say
  /// otherwise, and returns what it printed.
  /// </summary>
  static string Run(params string[] vars)
  {
    // Variables survives a new script object, so without Clear an override from an earlier test,
    // such as bIsELITE=true, would leak into this run.
    RandomMap.Variables.Clear();
    RandomMap.Variables["scenarioFile"] = Scenario;
    RandomMap.Variables["QuestID"] = "1";
    foreach (string v in vars)
      RandomMap.Variables[v.Split('=')[0]] = v.Split('=')[1];
    TextWriter console = Console.Out;
    StringWriter output = new StringWriter();
    Console.SetOut(output);
    try
    {
      new RMScript().Main();
    }
    finally
    {
      Console.SetOut(console);
    }
    return output.ToString();
  }

  /// <summary>
  /// Named matches by prefix, so "UtilsCH_UpgradeTech" finds every numbered
  /// "UtilsCH_UpgradeTech_N"; Single throws unless exactly one trigger has the name, which is
  /// itself an assertion.
  /// </summary>
  static List<RandomMap.Trigger> Named(string prefix) => RandomMap.Triggers.Where(t => t.Name.StartsWith(prefix)).ToList();
  static List<string> Effects(RandomMap.Trigger t) => t.Effects.Select(e => e.ToString()).ToList();
  static List<string> Conditions(RandomMap.Trigger t) => t.Conditions.Select(c => c.ToString()).ToList();
  static RandomMap.Trigger Single(string name) => RandomMap.Triggers.Single(t => t.Name == name);

  [Fact]
  public void Main_OnSampleScenario_IsDoneWithSwappedTypes()
  {
    Run();
    Assert.Equal("Done.", RandomMap.StatusText);
    // Ids 0 to 10 are the scenario's objects, under their replaced types; Skip(11) treats
    // everything after them as external objects placed in the questTargets class.
    Dictionary<int, string> types = RandomMap.Objects.ToDictionary(o => o.Id, o => o.Type);
    Assert.Equal("CustomBarracks", types[0]);
    Assert.Equal("NoConvertTower", types[2]);
    Assert.Equal("CustomSiegeBuilding", types[4]);
    Assert.Equal("Npc_SP_Swordsman", types[7]);
    Assert.Equal("Pe_Arc_ScythianArcher_E", types[9]);
    Assert.Equal("Farm", types[10]);
    Assert.All(RandomMap.Objects.Skip(11), o => Assert.Equal("questTargets", o.ClassName));
  }

  [Fact]
  public void Main_Refuses_WithoutScenarioFileOrQuestId()
  {
    // An empty scenarioFile ends the run with that status before any trigger is made; QuestID=0
    // ends it before any object is placed.
    Run("scenarioFile=");
    Assert.Equal("Failed to load. Invalid scenarioFile.", RandomMap.StatusText);
    Assert.Empty(RandomMap.Triggers);

    string output = Run("QuestID=0");
    Assert.Contains("error: QuestID is invalid!", output);
    Assert.Equal("QuestID is invalid!", RandomMap.StatusText);
    Assert.Empty(RandomMap.Objects);
  }

  [Theory]
  [InlineData("true", 5000)]
  [InlineData("false", 3000)]
  public void VillageCaptures_WaitOnTheirArmyAndUnits_ThenConvertAndReward(string elite, int reward)
  {
    Run("bIsELITE=" + elite);
    RandomMap.Trigger second = Single("BuildingUnitTrigger2");
    // The condition order is compared exactly. Trigger 2's food reward is 3000 in both cases; only
    // trigger 3's rewards depend on elite.
    Assert.Equal(new[] { "IsDead(26)", "IsDead(27)", "IsDead(25)", "IsDead(21)", "ArmyIsDead(2, 3)" }, Conditions(second));
    Assert.Contains("Convert(22, 1)", Effects(second));
    Assert.Contains("GrantResources(1, food, 3000)", Effects(second));
    Assert.Contains("QuestVarModify(villagescaptured, +, 1)", Effects(second));

    List<string> third = Effects(Single("BuildingUnitTrigger3"));
    foreach (string resource in new[] { "food", "wood", "gold" })
      Assert.Contains($"GrantResources(1, {resource}, {reward})", third);
  }

  [Fact]
  public void Timers_TickTheirTimeVarWhileCapturesMatch()
  {
    Run();
    RandomMap.Trigger timer = Single("Timer3");
    Assert.True(timer.Loop);
    // Timer3 loops, with a capture check and a one-second timer, and adds 1 to time3 on each
    // firing.
    Assert.Equal(new[] { "QuestVarCheck(villagescaptured, ==, 3)", "Timer(1)" }, Conditions(timer));
    Assert.Equal(new[] { "QuestVarModify(time3, +, 1)" }, Effects(timer));
  }

  [Fact]
  public void Prep_ReadiesPlayer2TechsAndTowerRange()
  {
    Run();
    List<string> prep = Effects(Single("Prep"));
    // The first of the nine effects sets a player 2 tech to status 2; the last assigns range 25 to
    // the Pe guard tower.
    Assert.Equal(9, prep.Count);
    Assert.Equal("SetTechStatus(2, 1304, 2)", prep[0]);
    Assert.Equal("ModifyProtounit(2, Pe_Bldg_GuardTower, Range, 25, Assign)", prep[8]);
  }

  [Fact]
  public void MainPlayerStart_ClearsCivTechsThenSetsLevel4()
  {
    string output = Run();
    Assert.Contains("No MainPlayerID specified, defaulting to 1", output);
    // Without MainPlayerID the script falls back to player 1, and every effect of the clearing
    // trigger uses status 0.
    Assert.All(Effects(Named("UtilsCH_DisableAllCivTech").Single()), e => Assert.Matches(@"^SetTechStatus\(1, \d+, 0\)$", e));

    Run("MainPlayerID=3");
    int clear = RandomMap.Triggers.IndexOf(Named("UtilsCH_DisableAllCivTech").Single());
    // The eight four-column line, wall and tower tables give 32 of the 35 effects, so the age
    // table adds 3.
    Assert.Equal(35, RandomMap.Triggers[clear].Effects.Count);
    List<string> upgrade = Effects(RandomMap.Triggers[clear + 1]);
    // The trigger right after the clearing one is the level-4 upgrade. It has 3 age techs, then
    // six lines times 4 levels, 27 in all. 3201 is the first INF tech of row 2, so player 3's civ
    // index is 2.
    Assert.Equal(new[] { "SetTechStatus(3, 773, 2)", "SetTechStatus(3, 774, 2)", "SetTechStatus(3, 775, 2)", "SetTechStatus(3, 3201, 2)" }, upgrade.Take(4));
    Assert.Equal(27, upgrade.Count);
    Assert.Empty(RandomMap.Triggers[clear + 1].Conditions);
    Assert.Contains(RandomMap.Triggers, t => Effects(t).Contains("ModifyProtounit(3, Eg_Arc_ElephantArcher, TrainPoints, -8, Add)"));
    Assert.Equal(new[] { "ModifyProtounit(1, Eg_Sie_SiegeTower, TrainPoints, 4, Assign)" }, Effects(Single("speedsiege")));
  }

  [Fact]
  public void DeployArmies_UsePlayer2CivUnitsWithinTheirRanges()
  {
    // One range per ArmyDeploy in order, because counts are random. In each effect, Values[2] is
    // the unit, Values[3] the location and Values[4] the count.
    int[,] ranges = { {2, 4}, {2, 4}, {3, 5}, {3, 5}, {2, 4}, {1, 2}, {1, 2}, {4, 7}, {4, 7}, {2, 4}, {2, 4},
      {2, 5}, {2, 5}, {2, 5}, {1, 3}, {1, 3}, {1, 2}, {6, 8}, {6, 8}, {6, 10}, {5, 10}, {5, 10}, {3, 6}, {1, 3},
      {6, 8}, {6, 10}, {5, 10}, {5, 10}, {4, 8}, {1, 4} };
    Run();
    List<RandomMap.TriggerItem> deploys = Single("DeployArmies").Effects;
    Assert.Equal(ranges.GetLength(0), deploys.Count);
    for (int i = 0; i < deploys.Count; i++)
    {
      // All units come from player 2's civ, whose names start with "Pe_".
      Assert.StartsWith("Pe_", (string)deploys[i].Values[2]);
      Assert.InRange((int)deploys[i].Values[4], ranges[i, 0], ranges[i, 1]);
    }
    Assert.Equal("60,0,140", deploys[0].Values[3]);
    Assert.Equal("170,0,170", deploys[^1].Values[3]);
  }

  [Fact]
  public void Patrols_SpawnAtQuestAreaAndMoveToPlayerArea_AfterCapturesAndTime()
  {
    Run();
    List<RandomMap.Trigger> patrols = Named("UtilsWA_Patrol");
    string[] starts = { "60,0,140", "100,0,150", "140,0,140" };
    string[] ends = { "40,0,40", "80,0,30", "30,0,80" };
    Assert.Equal(3, patrols.Count);
    for (int i = 0; i < 3; i++)
    {
      List<string> conditions = Conditions(patrols[i]);
      Assert.Equal("Timer(5)", conditions[0]);
      Assert.Equal($"QuestVarCheck(villagescaptured, ==, {i + 1})", conditions[1]);
      // The third condition comes from the caller's addConditions, and its threshold is random: 10
      // to 20 for the first patrol, then 20 to 50.
      Assert.InRange((int)patrols[i].Conditions[2].Values[2], i == 0 ? 10 : 20, i == 0 ? 20 : 50);
      // Army names come from m_CurrentGroupIndex, which rises once per patrol, giving Patrol1001
      // to Patrol1003 for player 7.
      int army = RandomMap.Armies.Single(a => a.Name == "Patrol" + (1001 + i) && a.Player == 7).Id;
      List<RandomMap.TriggerItem> deploys = patrols[i].Effects.Where(e => e.Type == "ArmyDeploy").ToList();
      // Every deploy shares one start location, so the count is spawns times unit sets.
      Assert.Equal(new[] { 3, 6, 8 }[i], deploys.Count);
      Assert.All(deploys, d => Assert.Equal(new object[] { 7, army, starts[i] }, new[] { d.Values[0], d.Values[1], d.Values[3] }));
      Assert.Equal($"ArmyMove(7, {army}, {ends[i]})", Effects(patrols[i]).Last());
    }
  }

  [Fact]
  public void AreaMissingFromScenario_GivesErrorAndEmptyLocation()
  {
    string scenario = Path.Combine(Path.GetTempPath(), "noplayer4.scn");
    // A copy of the scenario without the Player4 area makes UtilsAH_ConvertAreaToTriggerString log
    // the error and return "". That empty location ends the third patrol's ArmyMove.
    File.WriteAllLines(scenario, File.ReadAllLines(Scenario).Where(l => !l.StartsWith("area Player4")));
    string output = Run("scenarioFile=" + scenario);
    Assert.Contains("error: Area Player4 not found", output);
    Assert.Equal("ArmyMove(7, 8, )", Effects(Named("UtilsWA_Patrol")[2]).Last());
  }

  [Fact]
  public void EnemyBoosts_NoneWithoutElite_FortressOnElite_TowersAndDpsOnLegendary()
  {
    Run();
    // Without elite or legendary there are no fortress boosts and no p2set triggers.
    Assert.DoesNotContain(Named("UtilsCT").SelectMany(Effects), e => e.Contains("Fortress"));
    Assert.Empty(Named("p2set"));

    Run("bIsELITE=true");
    List<string> boosts = Named("UtilsCT").SelectMany(Effects).Where(e => e.Contains("_Bldg_")).ToList();
    // Elite adds 15000 hitpoints and 0 regen to the fortresses of player 2 (Pe) and player 7 (Gr,
    // row 0).
    Assert.Equal(new[] { "ModifyProtounit(2, Pe_Bldg_Fortress, Hitpoints, 15000, Add)", "ModifyProtounit(2, Pe_Bldg_Fortress, HitpointRegen, 0, Add)",
      "ModifyProtounit(7, Gr_Bldg_Fortress, Hitpoints, 15000, Add)", "ModifyProtounit(7, Gr_Bldg_Fortress, HitpointRegen, 0, Add)" }, boosts);
    // 3561 and 3571 are the age-1 wall and tower techs of row 5. Player 7 gets four wall and four
    // tower techs, eight effects.
    Assert.Equal(new[] { "SetTechStatus(2, 3561, 2)", "SetTechStatus(2, 3571, 2)" }, Effects(Single("p2setWallsAndTowersToAge4")).Take(2));
    Assert.Equal(8, Single("p7setWallsAndTowersToAge4").Effects.Count);
    // Without repeat, no upgrade trigger waits on a timer.
    Assert.DoesNotContain(Named("UtilsCH_UpgradeTech"), t => t.Conditions.Count > 0);

    Run("IsLEGENDARY=true");
    boosts = Named("UtilsCT").SelectMany(Effects).Where(e => e.StartsWith("ModifyProtounit(2, Pe_Bldg_")).ToList();
    Assert.Contains("ModifyProtounit(2, Pe_Bldg_Fortress, RangedDPSHack, 0.5, Add)", boosts);
    Assert.Contains("ModifyProtounit(2, Pe_Bldg_GuardTower, Hitpoints, 5000, Add)", boosts);
    Assert.Contains("ModifyProtounit(2, Pe_Bldg_GuardTower, RangedDPSCrush, 0.5, Add)", boosts);
  }

  [Fact]
  public void EnemyBoosts_SetWallsAndTowersToAgeS_ByCiv()
  {
    Run("bIsELITE=true", "SetWallsAndTowersToAgeS=true");
    Assert.Empty(Named("p2setWallsAndTowersToAge4"));
    // With SetWallsAndTowersToAgeS the AgeS trigger replaces the Age4 one. The tech ids listed in
    // order differ by civ only in the three middle ones.
    Assert.Equal(new[] { 53, 54, 268, 1502, 1503, 1504, 302 }, Single("p2setWallsAndTowersToAgeS").Effects.Select(e => (int)e.Values[1]));
    Assert.Equal(new[] { 53, 54, 268, 57, 58, 59, 302 }, Single("p7setWallsAndTowersToAgeS").Effects.Select(e => (int)e.Values[1]));
  }

  [Theory]
  [InlineData("bIsELITE=true", new[] { 480f, 900f, 1200f, 1800f })]
  [InlineData("IsLEGENDARY=true", new[] { 240f, 450f, 600f, 900f })]
  public void EnemyBoosts_OnRepeat_UpgradeEachLevelAfterItsDelay(string mode, float[] delays)
  {
    Run(mode, "IsREPEAT=true");
    // This keeps the timed upgrade triggers whose first effect targets player 2; the legendary
    // delays are half the elite ones.
    List<RandomMap.Trigger> upgrades = Named("UtilsCH_UpgradeTech").Where(t => t.Conditions.Count > 0 && (int)t.Effects.FirstOrDefault()?.Values[0] == 2).ToList();
    Assert.Equal(delays.Select(d => $"Timer({d})"), upgrades.Select(t => Conditions(t).Single()));
    Assert.Equal(new[] { "SetTechStatus(2, 3501, 2)", "SetTechStatus(2, 3511, 2)" }, Effects(upgrades[0]).Take(2));
    // The first level has no age tech, since the age loop starts at 2, so it sets only the six
    // lines' level-1 techs.
    Assert.Equal(6, upgrades[0].Effects.Count);
    // Level 2 starts with its single age tech, 1483, followed by each line's first two techs.
    Assert.Equal(new[] { "SetTechStatus(2, 1483, 2)", "SetTechStatus(2, 3501, 2)", "SetTechStatus(2, 3502, 2)" }, Effects(upgrades[1]).Take(3));
    // Level 4 gives 3 age techs plus six lines times 4 levels.
    Assert.Equal(3 + 24, upgrades[3].Effects.Count);
  }

  [Fact]
  public void AgeUp_SetsAgeTechsByCivRules()
  {
    Run("AIStartingAge=4");
    // Player 2 gets three age techs, player 3 gets none, and player 1 gets no trigger, as
    // CommonMapSetup passes over human players.
    Assert.Equal(new[] { 1483, 1418, 1419 }, Single("UtilsCeleste_Force_Age_4_P2").Effects.Select(e => (int)e.Values[1]));
    Assert.Empty(Single("UtilsCeleste_Force_Age_4_P3").Effects);
    Assert.Empty(Named("UtilsCeleste_Force_Age_4_P1"));
    Assert.Equal(6, Named("UtilsCeleste_Force_Age_4").Count);

    Run("AIStartingAge=2");
    Assert.Empty(Single("UtilsCeleste_Force_Age_2_P2").Effects);
    Assert.Equal(new[] { "SetTechStatus(4, 830, 2)" }, Effects(Single("UtilsCeleste_Force_Age_2_P4")));

    Run("AIStartingAge=0", "IsREPEAT=true");
    // With AIStartingAge=0, no forced age trigger is made even on repeat.
    Assert.Empty(Named("UtilsCeleste_Force_Age"));
  }

  [Theory]
  [InlineData(null, 4, "450, Assign")]
  [InlineData("PlayerLevel=40", 8, "700, Assign")]
  public void PlayerTier_SetsQuestVarAndNuggetGuardian(string level, int tier, string hitpoints)
  {
    Run(level == null ? new string[0] : new[] { level });
    // The tracking trigger sets the tier quest var, then the nugget guardian's hitpoints, melee
    // and ranged DPS: four effects.
    List<string> effects = Effects(Named("UtilsGT_Tracking").Single());
    Assert.Equal($"QuestVarModify(GT_PlayerTier, =, {tier})", effects[0]);
    Assert.EndsWith(hitpoints + ")", effects[1]);
    Assert.Equal(4, effects.Count);
  }
}
