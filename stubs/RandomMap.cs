// A plain stand-in for the game's random map engine, which this project cannot have. The real
// engine creates the script, hands it the map variables, calls Main() and builds the map from what
// the script asked for. This one only records those requests (placed objects, armies, triggers) so
// that the example host and the tests can show and check them. Its state is static, as the script
// calls it statically; a new script object starts a new map and clears everything but Variables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public abstract class RandomMap
{
  /// <summary>
  /// An object on the map: a scenario object under its replaced type, or an external object placed
  /// as a member of a class.
  /// </summary>
  public record PlacedObject(int Id, string Type, int Player, string ClassName);

  public record Army(int Id, int Player, string Name);

  /// <summary>
  /// A condition or an effect: its type and the values it was given.
  /// </summary>
  public record TriggerItem(string Type, object[] Values)
  {
    public override string ToString()
    {
      return Type + "(" + string.Join(", ", Values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))) + ")";
    }
  }

  public class Trigger
  {
    public int Id;
    public string Name;
    public bool Active, RunImmediately, Loop, Flag1, Flag2;
    public int Priority;
    public List<TriggerItem> Conditions = new List<TriggerItem>();
    public List<TriggerItem> Effects = new List<TriggerItem>();
  }

  private record Player(int Civ, int Team, bool Human);
  private record External(string Type, string Area);

  public static Dictionary<string, string> Variables = new Dictionary<string, string>();
  public static int cNumberPlayers;
  public static string StatusText;
  public static bool SkipBeautify;
  public static List<PlacedObject> Objects;
  public static List<Army> Armies;
  public static List<Trigger> Triggers;

  private static readonly Random s_random = new Random();
  private static Dictionary<int, Player> s_players;
  private static Dictionary<string, (float X, float Z)> s_areas;
  private static List<External> s_externals;
  private static Dictionary<string, string> s_replacements;
  private static Trigger s_current;

  protected RandomMap()
  {
    cNumberPlayers = 0;
    StatusText = null;
    SkipBeautify = false;
    Objects = new List<PlacedObject>();
    Armies = new List<Army>();
    Triggers = new List<Trigger>();
    s_players = new Dictionary<int, Player>();
    s_areas = new Dictionary<string, (float, float)>();
    s_externals = new List<External>();
    s_replacements = new Dictionary<string, string>();
    s_current = null;
  }

  public abstract void Main();

  public static T VariableGet<T>(string name, T defaultValue)
  {
    string value;
    if (!Variables.TryGetValue(name, out value))
      return defaultValue;
    return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
  }

  /// <summary>
  /// A random whole number from min to max, both included.
  /// </summary>
  public static int RandInt(int min, int max)
  {
    return s_random.Next(min, max + 1);
  }

  /// <summary>
  /// Reads the scenario's players, areas and objects, one item a line ('#' starts a comment):
  /// "player id civ team human|ai", "area name x z", "object id protounit player" and
  /// "external protounit area". Objects are placed under their registered replacement type.
  /// </summary>
  public static void InitializeFromScenario(string file)
  {
    foreach (string line in File.ReadAllLines(file))
    {
      string[] f = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
      if (f.Length == 0)
        continue;
      switch (f[0])
      {
        case "player":
          s_players[int.Parse(f[1])] = new Player(int.Parse(f[2]), int.Parse(f[3]), f[4] == "human");
          cNumberPlayers = Math.Max(cNumberPlayers, int.Parse(f[1]) + 1);
          break;
        case "area":
          s_areas[f[1]] = (float.Parse(f[2], CultureInfo.InvariantCulture), float.Parse(f[3], CultureInfo.InvariantCulture));
          break;
        case "object":
          string type;
          if (!s_replacements.TryGetValue(f[2], out type))
            type = f[2];
          Objects.Add(new PlacedObject(int.Parse(f[1]), type, int.Parse(f[3]), null));
          break;
        case "external":
          s_externals.Add(new External(f[1], f[2]));
          break;
        default:
          throw new FormatException("Unknown scenario line: " + line);
      }
    }
  }

  public static int GetPlayerTeam(int player)
  {
    return s_players[player].Team;
  }

  public static bool IsPlayerHuman(int player)
  {
    return s_players[player].Human;
  }

  public static int GetPlayerCiv(int player)
  {
    return s_players[player].Civ;
  }

  public static bool GetAreaCenter(string area, out float x, out float z)
  {
    (float X, float Z) center;
    bool found = s_areas.TryGetValue(area, out center);
    x = center.X;
    z = center.Z;
    return found;
  }

  public static void AddObjectReplacement(string from, string to)
  {
    s_replacements[from] = to;
  }

  public static void SetSkipBeautify(bool skip)
  {
    SkipBeautify = skip;
  }

  /// <summary>
  /// Places the scenario's external objects for the player, each a member of the class, with ids
  /// after the highest one on the map.
  /// </summary>
  public static void PlaceExternalObjects(Class c, int player)
  {
    foreach (External e in s_externals)
    {
      int id = Objects.Count == 0 ? 0 : Objects.Max(o => o.Id) + 1;
      Objects.Add(new PlacedObject(id, e.Type, player, c.Name));
    }
  }

  public static int CreateArmy(int player, string name)
  {
    Armies.Add(new Army(Armies.Count + 1, player, name));
    return Armies.Count;
  }

  /// <summary>
  /// Makes a trigger and makes it the current one. The two last flags are the engine's and are only
  /// kept.
  /// </summary>
  public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop = false, int priority = 4, bool flag1 = false, bool flag2 = false)
  {
    s_current = new Trigger
    {
      Id = Triggers.Count + 1,
      Name = name,
      Active = active,
      RunImmediately = runImmediately,
      Loop = loop,
      Priority = priority,
      Flag1 = flag1,
      Flag2 = flag2,
    };
    Triggers.Add(s_current);
    return s_current.Id;
  }

  public static void SwitchToTrigger(int id)
  {
    s_current = Triggers[id - 1];
  }

  public static void AddTriggerCondition(string type, params object[] values)
  {
    s_current.Conditions.Add(new TriggerItem(type, values));
  }

  public static void AddTriggerEffect(string type, params object[] values)
  {
    s_current.Effects.Add(new TriggerItem(type, values));
  }

  public static void SetStatusText(string text, float progress)
  {
    StatusText = text;
    Console.WriteLine("status: " + text);
  }

  public static void Info(string text)
  {
    Console.WriteLine("info: " + text);
  }

  public static void Error(string text)
  {
    Console.WriteLine("error: " + text);
  }
}

public class Class
{
  public string Name;

  public Class(string name)
  {
    Name = name;
  }
}

public class ClassDistanceConstraint
{
  public string Name;
  public Class Class;
  public float Distance;

  public ClassDistanceConstraint(string name, Class c, float distance)
  {
    Name = name;
    Class = c;
    Distance = distance;
  }
}
