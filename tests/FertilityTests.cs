/*
 * These tests check the fertility stat part that the mod's patch adds. Each test loads the part
 * the way the game would, from the assemblies and patches at the repo root. It then builds a pawn
 * with a given gender, age, race lifespan and LifespanFactor. Each case starts from 1, so the
 * transformed value is the age factor itself.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using RimWorld;
using Verse;
using Xunit;

public class FertilityTests
{
    // The part as the game gets it: loaded from the repo root through the patch.
    static StatPart Part([CallerFilePath] string file = "") => ModLoader.Load(Path.Combine(Path.GetDirectoryName(file), "..")).Single();

    static Pawn NewPawn(Gender gender, float age, float lifespan, float lifespanFactor = 1f)
    {
        var pawn = new Pawn { gender = gender };
        pawn.ageTracker.AgeBiologicalYearsFloat = age;
        pawn.RaceProps.lifeExpectancy = lifespan;
        // The factor is stored in statValues, which GetStatValue reads back. The default of 1
        // leaves the lifespan as it is.
        pawn.statValues[StatDefOf.LifespanFactor] = lifespanFactor;
        return pawn;
    }

    [Theory]
    [InlineData(Gender.Female, 35, 80, 1, 0.5)]
    [InlineData(Gender.Male, 70, 80, 1, 0.5)]
    [InlineData(Gender.Male, 60, 80, 1.5, 1)]
    [InlineData(Gender.Male, 20, 120, 1, 1)]
    [InlineData(Gender.Female, 25, 120, 1, 1)]
    [InlineData(Gender.Male, 76, 120, 1, 0.98333)]
    [InlineData(Gender.Female, 48, 120, 1, 0.71429)]
    [InlineData(Gender.Male, 13, 60, 1, 1)]
    [InlineData(Gender.Female, 13, 60, 1, 1)]
    [InlineData(Gender.Female, 10, 120, 1, 0)]
    public void ScalesFertilityByAgeAgainstLifespan(Gender gender, float age, float lifespan, float lifespanFactor, double expected)
    {
        float val = 1f;
        Part().TransformValue(StatRequest.For(NewPawn(gender, age, lifespan, lifespanFactor)), ref val);
        // The comparison uses 4 decimal places because expected values such as 0.98333 are
        // rounded.
        Assert.Equal(expected, val, 4);
    }

    [Fact]
    public void ExplainsTheFactorForPawnsOnly()
    {
        // The text is the bare key because Translate returns its key unchanged. The 0.5 factor for
        // a 35-year-old female with lifespan 80 is formatted as "x50%".
        Assert.Equal("StatsReport_FertilityAgeFactor: x50%", Part().ExplanationPart(StatRequest.For(NewPawn(Gender.Female, 35, 80))));
        // A plain Thing is not a Pawn, so the part must leave 0.7 untouched and give a null
        // explanation.
        var thing = StatRequest.For(new Thing());
        float val = 0.7f;
        Part().TransformValue(thing, ref val);
        Assert.Null(Part().ExplanationPart(thing));
        Assert.Equal(0.7f, val);
    }
}
