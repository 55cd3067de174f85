// The game's part: hands the script its map variables (name=value arguments), runs it, and prints
// the map that the engine stand-in recorded.
using System;
using System.Linq;

foreach (string arg in args)
{
  int eq = arg.IndexOf('=');
  RandomMap.Variables[arg.Substring(0, eq)] = arg.Substring(eq + 1);
}

new RMScript().Main();

foreach (RandomMap.PlacedObject o in RandomMap.Objects)
  Console.WriteLine($"object {o.Id} {o.Type} {o.Player}" + (o.ClassName == null ? "" : " class " + o.ClassName));
foreach (RandomMap.Army a in RandomMap.Armies)
  Console.WriteLine($"army {a.Id} {a.Name} player {a.Player}");
foreach (RandomMap.Trigger t in RandomMap.Triggers)
{
  string flags = string.Join(" ", new[] { t.Active ? "active" : "", t.RunImmediately ? "runImmediately" : "", t.Loop ? "loop" : "" }.Where(f => f != ""));
  Console.WriteLine($"trigger {t.Id} {t.Name} {flags} priority {t.Priority}");
  foreach (RandomMap.TriggerItem c in t.Conditions)
    Console.WriteLine("  condition " + c);
  foreach (RandomMap.TriggerItem e in t.Effects)
    Console.WriteLine("  effect " + e);
}
