using System;
using System.Collections.Generic;

public partial class RMScript
{
  /// <summary>
  /// Each row lists a civ's units of the early game. A unit's line stands in its name: _Inf_,
  /// _Arc_, _Cav_ or _Spc_.
  /// </summary>
  private string[,] m_UnitData_Early = {
    {"Gr_Inf_Spearman", "Gr_Arc_Bowman", "Gr_Cav_Scout"},
    {"Eg_Inf_Spearman", "Eg_Arc_Bowman", "Eg_Cav_Scout"},
    {"Ba_Inf_Spearman", "Ba_Arc_Bowman", "Ba_Cav_Scout"},
    {"Ce_Inf_Spearman", "Ce_Arc_Bowman", "Ce_Cav_Scout"},
    {"Ro_Inf_Spearman", "Ro_Arc_Bowman", "Ro_Cav_Scout"},
    {"Pe_Inf_Spearman", "Pe_Inf_Sparabara", "Pe_Arc_Bowman"},
    {"In_Inf_Spearman", "In_Arc_Bowman", "In_Cav_Scout"},
    {"Ch_Inf_Spearman", "Ch_Arc_Bowman", "Ch_Cav_Scout"}};

  /// <summary>
  /// Each row lists a civ's units of the mid game.
  /// </summary>
  private string[,] m_UnitData_Mid = {
    {"Gr_Inf_Swordsman", "Gr_Arc_Slinger", "Gr_Cav_Lancer"},
    {"Eg_Inf_Swordsman", "Eg_Arc_ElephantArcher", "Eg_Cav_Lancer"},
    {"Ba_Inf_Swordsman", "Ba_Arc_Slinger", "Ba_Cav_Lancer"},
    {"Ce_Inf_Swordsman", "Ce_Arc_Slinger", "Ce_Cav_Lancer"},
    {"Ro_Inf_Swordsman", "Ro_Arc_Slinger", "Ro_Cav_Lancer"},
    {"Pe_Inf_Immortal", "Pe_Arc_Takabara", "Pe_Cav_Lancer"},
    {"In_Inf_Swordsman", "In_Arc_Slinger", "In_Cav_Lancer"},
    {"Ch_Inf_Swordsman", "Ch_Arc_Slinger", "Ch_Cav_Lancer"}};

  /// <summary>
  /// Each row lists a civ's units of the late game.
  /// </summary>
  private string[,] m_UnitData_Late = {
    {"Gr_Inf_Champion", "Gr_Cav_Knight", "Gr_Spc_Priest"},
    {"Eg_Inf_Champion", "Eg_Cav_WarElephant", "Eg_Spc_Priest"},
    {"Ba_Inf_Champion", "Ba_Cav_Knight", "Ba_Spc_Priest"},
    {"Ce_Inf_Champion", "Ce_Cav_Knight", "Ce_Spc_Priest"},
    {"Ro_Inf_Champion", "Ro_Cav_Knight", "Ro_Spc_Priest"},
    {"Pe_Cav_Cataphract", "Pe_Arc_ScythianArcher", "Pe_Spc_Magus"},
    {"In_Inf_Champion", "In_Cav_Knight", "In_Spc_Priest"},
    {"Ch_Inf_Champion", "Ch_Cav_Knight", "Ch_Spc_Priest"}};

  /// <summary>
  /// Each row lists the units that a civ's siege workshop trains at levels 1 to 4.
  /// </summary>
  private string[,] m_UnitData_SIE01 = {
    {"Gr_Sie_Ram", "Gr_Sie_Ballista", "Gr_Sie_SiegeTower", "Gr_Sie_Catapult"},
    {"Eg_Sie_Ram", "Eg_Sie_Ballista", "Eg_Sie_SiegeTower", "Eg_Sie_Catapult"},
    {"Ba_Sie_Ram", "Ba_Sie_Ballista", "Ba_Sie_SiegeTower", "Ba_Sie_Catapult"},
    {"Ce_Sie_Ram", "Ce_Sie_Ballista", "Ce_Sie_SiegeTower", "Ce_Sie_Catapult"},
    {"Ro_Sie_Ram", "Ro_Sie_Ballista", "Ro_Sie_SiegeTower", "Ro_Sie_Catapult"},
    {"Pe_Sie_Ram", "Pe_Sie_WarWagon", "Pe_Sie_SiegeTower", "Pe_Sie_Catapult"},
    {"In_Sie_Ram", "In_Sie_Ballista", "In_Sie_SiegeTower", "In_Sie_Catapult"},
    {"Ch_Sie_Ram", "Ch_Sie_Ballista", "Ch_Sie_SiegeTower", "Ch_Sie_Catapult"}};

  /// <summary>
  /// Each row holds a civ's fortress and guard tower.
  /// </summary>
  private string[,] m_BuildingData = {
    {"Gr_Bldg_Fortress", "Gr_Bldg_GuardTower"},
    {"Eg_Bldg_Fortress", "Eg_Bldg_GuardTower"},
    {"Ba_Bldg_Fortress", "Ba_Bldg_GuardTower"},
    {"Ce_Bldg_Fortress", "Ce_Bldg_GuardTower"},
    {"Ro_Bldg_Fortress", "Ro_Bldg_GuardTower"},
    {"Pe_Bldg_Fortress", "Pe_Bldg_GuardTower"},
    {"In_Bldg_Fortress", "In_Bldg_GuardTower"},
    {"Ch_Bldg_Fortress", "Ch_Bldg_GuardTower"}};

  /// <summary>
  /// Each row lists a civ's tech ids of one line, for levels 1 to 4; the wall and tower rows are
  /// for ages 1 to 4.
  /// </summary>
  private int[,] m_TechData_INF = {
    {3001, 3002, 3003, 3004},
    {3101, 3102, 3103, 3104},
    {3201, 3202, 3203, 3204},
    {3301, 3302, 3303, 3304},
    {3401, 3402, 3403, 3404},
    {3501, 3502, 3503, 3504},
    {3601, 3602, 3603, 3604},
    {3701, 3702, 3703, 3704}};

  private int[,] m_TechData_ARC = {
    {3011, 3012, 3013, 3014},
    {3111, 3112, 3113, 3114},
    {3211, 3212, 3213, 3214},
    {3311, 3312, 3313, 3314},
    {3411, 3412, 3413, 3414},
    {3511, 3512, 3513, 3514},
    {3611, 3612, 3613, 3614},
    {3711, 3712, 3713, 3714}};

  private int[,] m_TechData_CAV = {
    {3021, 3022, 3023, 3024},
    {3121, 3122, 3123, 3124},
    {3221, 3222, 3223, 3224},
    {3321, 3322, 3323, 3324},
    {3421, 3422, 3423, 3424},
    {3521, 3522, 3523, 3524},
    {3621, 3622, 3623, 3624},
    {3721, 3722, 3723, 3724}};

  private int[,] m_TechData_SIE = {
    {3031, 3032, 3033, 3034},
    {3131, 3132, 3133, 3134},
    {3231, 3232, 3233, 3234},
    {3331, 3332, 3333, 3334},
    {3431, 3432, 3433, 3434},
    {3531, 3532, 3533, 3534},
    {3631, 3632, 3633, 3634},
    {3731, 3732, 3733, 3734}};

  private int[,] m_TechData_SPC = {
    {3041, 3042, 3043, 3044},
    {3141, 3142, 3143, 3144},
    {3241, 3242, 3243, 3244},
    {3341, 3342, 3343, 3344},
    {3441, 3442, 3443, 3444},
    {3541, 3542, 3543, 3544},
    {3641, 3642, 3643, 3644},
    {3741, 3742, 3743, 3744}};

  private int[,] m_TechData_ARM = {
    {3051, 3052, 3053, 3054},
    {3151, 3152, 3153, 3154},
    {3251, 3252, 3253, 3254},
    {3351, 3352, 3353, 3354},
    {3451, 3452, 3453, 3454},
    {3551, 3552, 3553, 3554},
    {3651, 3652, 3653, 3654},
    {3751, 3752, 3753, 3754}};

  private int[,] m_TechData_WAL = {
    {3061, 3062, 3063, 3064},
    {3161, 3162, 3163, 3164},
    {3261, 3262, 3263, 3264},
    {3361, 3362, 3363, 3364},
    {3461, 3462, 3463, 3464},
    {3561, 3562, 3563, 3564},
    {3661, 3662, 3663, 3664},
    {3761, 3762, 3763, 3764}};

  private int[,] m_TechData_TOW = {
    {3071, 3072, 3073, 3074},
    {3171, 3172, 3173, 3174},
    {3271, 3272, 3273, 3274},
    {3371, 3372, 3373, 3374},
    {3471, 3472, 3473, 3474},
    {3571, 3572, 3573, 3574},
    {3671, 3672, 3673, 3674},
    {3771, 3772, 3773, 3774}};

  /// <summary>
  /// A random unit of the player's civ for that stage of the game.
  /// </summary>
  string GetRandomUnit(int playerId, EnumGameOfUnit stage)
  {
    string[,] units = stage == EnumGameOfUnit.Early ? m_UnitData_Early : stage == EnumGameOfUnit.Mid ? m_UnitData_Mid : m_UnitData_Late;
    return units[RandomMap.GetPlayerCiv(playerId), RandomMap.RandInt(0, units.GetLength(1) - 1)];
  }

  bool UtilsCH_IsCivMatching(int playerId, int civ)
  {
    return RandomMap.GetPlayerCiv(playerId) == civ;
  }

  /// <summary>
  /// The age tech of ages 2 to 4.
  /// </summary>
  int UtilsCH_GetAgeTechID(int playerId, int age)
  {
    return m_TechData_Age[RandomMap.GetPlayerCiv(playerId), age - 2];
  }

  /// <summary>
  /// The wall or tower tech of ages 1 to 4.
  /// </summary>
  int UtilsCH_GetMiscTechByTypeAndAge(int playerId, MiscTechType type, int age)
  {
    int[,] techs = type == MiscTechType.TechWAL ? m_TechData_WAL : m_TechData_TOW;
    return techs[RandomMap.GetPlayerCiv(playerId), age - 1];
  }

  string UtilsCH_GetFortress(int playerId)
  {
    return m_BuildingData[RandomMap.GetPlayerCiv(playerId), 0];
  }

  string UtilsCH_GetGuardtower(int playerId)
  {
    return m_BuildingData[RandomMap.GetPlayerCiv(playerId), 1];
  }

  List<string> UtilsCH_GetInfantryMilitaryUnits(int playerId)
  {
    return UtilsCH_GetUnitsOfLine(playerId, "_Inf_");
  }

  List<string> UtilsCH_GetArcheryMilitaryUnits(int playerId)
  {
    return UtilsCH_GetUnitsOfLine(playerId, "_Arc_");
  }

  List<string> UtilsCH_GetCavalryMilitaryUnits(int playerId)
  {
    return UtilsCH_GetUnitsOfLine(playerId, "_Cav_");
  }

  List<string> UtilsCH_GetSpecialMilitaryUnits(int playerId)
  {
    return UtilsCH_GetUnitsOfLine(playerId, "_Spc_");
  }

  /// <summary>
  /// The civ's units of all stages whose names hold the line.
  /// </summary>
  private List<string> UtilsCH_GetUnitsOfLine(int playerId, string line)
  {
    int civ = RandomMap.GetPlayerCiv(playerId);
    List<string> units = new List<string>();
    foreach (string[,] stage in new[] { m_UnitData_Early, m_UnitData_Mid, m_UnitData_Late })
    {
      for (int i = 0; i < stage.GetLength(1); i++)
      {
        if (stage[civ, i].Contains(line))
          units.Add(stage[civ, i]);
      }
    }
    return units;
  }

  /// <summary>
  /// The unit that the civ's siege workshop trains at that level, though never one above the age.
  /// </summary>
  string UtilsCH_GetCivUnitBuiltBy_SIE01(int playerId, int age, int level)
  {
    return m_UnitData_SIE01[RandomMap.GetPlayerCiv(playerId), Math.Min(age, level) - 1];
  }

  /// <summary>
  /// One trigger that sets every age, line, wall and tower tech of the player's civ to status 0.
  /// </summary>
  void UtilsCH_DisableAllCivTech(int playerId)
  {
    CreateTrigger("UtilsCH_DisableAllCivTech_" + m_CurrentCHTriggerIndex++, true, true);
    int civ = RandomMap.GetPlayerCiv(playerId);
    foreach (int[,] techs in new[] { m_TechData_Age, m_TechData_INF, m_TechData_ARC, m_TechData_CAV, m_TechData_SIE, m_TechData_SPC, m_TechData_ARM, m_TechData_WAL, m_TechData_TOW })
      SetFirstTechsStatus(playerId, techs, civ, techs.GetLength(1), 0);
  }

  /// <summary>
  /// One trigger that makes active the age techs of ages 2 to the set's age, and each line's techs up
  /// to its level. With useTimer it first waits delay seconds.
  /// </summary>
  void UtilsCH_UpgradeTech(int playerId, TechLevelSet set, float delay = 0, bool useTimer = false)
  {
    CreateTrigger("UtilsCH_UpgradeTech_" + m_CurrentCHTriggerIndex++, true, true);
    if (useTimer)
      TriggerCondition_Timer(delay);

    for (int age = 2; age <= set.PlayerAge && age - 2 < m_TechData_Age.GetLength(1); age++)
      TriggerEffect_SetTechStatus(playerId, UtilsCH_GetAgeTechID(playerId, age), m_TechStatusActive);

    int civ = RandomMap.GetPlayerCiv(playerId);
    SetFirstTechsStatus(playerId, m_TechData_INF, civ, set.INF_TechLevel, m_TechStatusActive);
    SetFirstTechsStatus(playerId, m_TechData_ARC, civ, set.ARC_TechLevel, m_TechStatusActive);
    SetFirstTechsStatus(playerId, m_TechData_CAV, civ, set.CAV_TechLevel, m_TechStatusActive);
    SetFirstTechsStatus(playerId, m_TechData_SIE, civ, set.SIE_TechLevel, m_TechStatusActive);
    SetFirstTechsStatus(playerId, m_TechData_SPC, civ, set.SPC_TechLevel, m_TechStatusActive);
    SetFirstTechsStatus(playerId, m_TechData_ARM, civ, set.ARM_TechLevel, m_TechStatusActive);
  }

  /// <summary>
  /// Sets the first count techs of the civ's row to the status.
  /// </summary>
  private void SetFirstTechsStatus(int playerId, int[,] techs, int civ, int count, int status)
  {
    for (int i = 0; i < count && i < techs.GetLength(1); i++)
      TriggerEffect_SetTechStatus(playerId, techs[civ, i], status);
  }
}
