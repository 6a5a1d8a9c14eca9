#:project ../stubs/Assembly-CSharp.csproj
// Plays the game's part: loads the mod from the repo root, makes the pawn from the args
// and prints each part's explanation and what it turns 1 into.
using RimWorld;
using Verse;

var pawn = new Pawn { gender = Enum.Parse<Gender>(args[0]) };
pawn.ageTracker.AgeBiologicalYearsFloat = float.Parse(args[1]);
pawn.RaceProps.lifeExpectancy = float.Parse(args[2]);
if (args.Length > 3) pawn.statValues[StatDefOf.LifespanFactor] = float.Parse(args[3]);
var req = StatRequest.For(pawn);
foreach (StatPart part in ModLoader.Load("."))
{
    float val = 1f;
    part.TransformValue(req, ref val);
    Console.WriteLine($"{part.ExplanationPart(req)}\nvalue: {val}");
}
