// Stand-in for what the mod calls of the game's Assembly-CSharp, and the host's ModLoader.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using RimWorld;
using Verse;

namespace Verse
{
    public enum Gender { Male, Female }

    public class Thing
    {
        public Dictionary<StatDef, float> statValues = new Dictionary<StatDef, float>();
    }

    public class Pawn : Thing
    {
        public Gender gender;
        public RaceProperties RaceProps = new RaceProperties();
        public Pawn_AgeTracker ageTracker = new Pawn_AgeTracker();
    }

    public class RaceProperties
    {
        public float lifeExpectancy;
    }

    public class Pawn_AgeTracker
    {
        public float AgeBiologicalYearsFloat;
        public bool Adult => AgeBiologicalYearsFloat >= 13f;
    }

    public class SimpleCurve
    {
        public List<(float x, float y)> points;

        // Straight lines between points; the end values beyond them.
        public float Evaluate(float x)
        {
            int i = points.FindIndex(p => p.x >= x);
            if (i <= 0) return points[i < 0 ? points.Count - 1 : 0].y;
            var (a, b) = (points[i - 1], points[i]);
            return a.y + (b.y - a.y) * (x - a.x) / (b.x - a.x);
        }
    }

    public static class Translator
    {
        /// <summary>
        /// Translate here hands back the key unchanged, so explanations show the raw key; in
        /// RimWorld it looks the key up and returns the translated text for the active language.
        /// </summary>
        public static string Translate(string key) => key;
    }

    public static class GenText
    {
        public static string ToStringPercent(this float f) => (f * 100f).ToString("F0") + "%";
    }

    public static class ModLoader
    {
        // Loads Assemblies/*.dll and makes the parts Patches/*.xml put in, curves set.
        public static List<StatPart> Load(string modFolder)
        {
            var assemblies = Directory.GetFiles(Path.Combine(modFolder, "Assemblies"), "*.dll").Select(Assembly.LoadFrom).ToList();
            var parts = new List<StatPart>();
            foreach (string file in Directory.GetFiles(Path.Combine(modFolder, "Patches"), "*.xml"))
                foreach (XElement li in XDocument.Load(file).Descendants("value").Elements("li"))
                {
                    Type type = assemblies.Select(a => a.GetType((string)li.Attribute("Class"))).First(t => t != null);
                    object part = Activator.CreateInstance(type);
                    foreach (XElement field in li.Elements())
                    {
                        var xy = field.Descendants("li").Select(p => p.Value.Trim('(', ')').Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray());
                        type.GetField(field.Name.LocalName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                            .SetValue(part, new SimpleCurve { points = xy.Select(p => (p[0], p[1])).ToList() });
                    }
                    parts.Add((StatPart)part);
                }
            return parts;
        }
    }
}

namespace RimWorld
{
    public abstract class StatPart
    {
        public abstract string ExplanationPart(StatRequest req);
        public abstract void TransformValue(StatRequest req, ref float val);
    }

    public struct StatRequest
    {
        public Thing Thing;
        public static StatRequest For(Thing thing) => new StatRequest { Thing = thing };
    }

    public class StatDef { }

    public static class StatDefOf
    {
        public static StatDef LifespanFactor = new StatDef();
    }

    public static class StatExtension
    {
        /// <summary>
        /// This stub only reads a value stored in statValues and gives 1 when there is none.
        /// RimWorld's GetStatValue instead computes the stat through the stat's worker and its
        /// parts.
        /// </summary>
        public static float GetStatValue(this Thing thing, StatDef stat) => thing.statValues.TryGetValue(stat, out float v) ? v : 1f;
    }
}
