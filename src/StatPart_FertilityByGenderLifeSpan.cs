/*
 * Scales a pawn's fertility stat by an age factor, and the stat explanation shows that same
 * factor. ExplanationPart and TransformValue both call AgeFactor, so the two always agree. If race
 * lifespan times LifespanFactor is exactly 80, the factor comes from an age-in-years curve.
 * Otherwise it comes from a curve on age divided by that lifespan, and adults under a cutoff for
 * their gender are raised to full fertility.
 */
using RimWorld;
using Verse;

namespace FertilityScaleWithLifeSpan
{
    public partial class StatPart_FertilityByGenderLifeSpan : StatPart
    {
        // Set from the patch's XML.
        public SimpleCurve maleFertilityAgeFactor, femaleFertilityAgeFactor, maleFertilityLifeSpanFactor, femaleFertilityLifeSpanFactor;

        /// <summary>
        /// Non-pawns get null, so no explanation line is added.
        /// </summary>
        public override string ExplanationPart(StatRequest req)
        {
            Pawn pawn = req.Thing as Pawn;
            if (pawn != null)
            {
                return Translator.Translate("StatsReport_FertilityAgeFactor") + ": x" + AgeFactor(pawn).ToStringPercent();
            }
            return null;
        }

        /// <summary>
        /// Multiplies in place, so a factor of 0 zeroes the stat. Non-pawns pass through unchanged.
        /// </summary>
        public override void TransformValue(StatRequest req, ref float val)
        {
            Pawn pawn = req.Thing as Pawn;
            if (pawn != null)
            {
                val = val * AgeFactor(pawn);
            }
        }

        private float AgeFactor(Pawn pawn)
        {
            // Effective lifespan, e.g. a race lifespan of 80 with a LifespanFactor of 1.5 gives
            // 120 years.
            float LifeExpectancy = pawn.RaceProps.lifeExpectancy * pawn.GetStatValue(StatDefOf.LifespanFactor);

            if (pawn.gender == Gender.Male)
            {
                // This is an exact float comparison, so 79.9 takes the ratio path instead.
                if (LifeExpectancy == 80f)
                {
                    return maleFertilityAgeFactor.Evaluate(pawn.ageTracker.AgeBiologicalYearsFloat);
                }
                else
                {
                    // Age as a fraction of lifespan, e.g. 75 years over 120 gives 0.625.
                    float AgeBiologicalYearsFloatLSRatio = pawn.ageTracker.AgeBiologicalYearsFloat / LifeExpectancy;
                    float MaleFertility = maleFertilityLifeSpanFactor.Evaluate(AgeBiologicalYearsFloatLSRatio);

                    if (pawn.RaceProps.lifeExpectancy > 80f)
                    {
                        // Adults at or under 0.625 get 1 whatever the curve says. At 75 of 120
                        // years the factor is 1; at 76 the curve value stays.
                        if (pawn.ageTracker.Adult)
                        {
                            if (AgeBiologicalYearsFloatLSRatio <= 0.625f)
                            {
                                MaleFertility = 1f;
                            }
                        }
                    }
                    else
                    {
                        if (pawn.ageTracker.Adult)
                        {
                            if (AgeBiologicalYearsFloatLSRatio <= 0.625f)
                            {
                                MaleFertility = 1f;
                            }
                        }
                    }

                    return MaleFertility;
                }
            }
            else
            {
                if (LifeExpectancy == 80f)
                {
                    return femaleFertilityAgeFactor.Evaluate(pawn.ageTracker.AgeBiologicalYearsFloat);
                }
                else
                {
                    float AgeBiologicalYearsFloatLSRatio = pawn.ageTracker.AgeBiologicalYearsFloat / LifeExpectancy;
                    float FemaleFertility = femaleFertilityLifeSpanFactor.Evaluate(AgeBiologicalYearsFloatLSRatio);

                    if (pawn.RaceProps.lifeExpectancy > 80f)
                    {
                        if (pawn.ageTracker.Adult)
                        {
                            // The female cutoff is 0.35, so with a 120-year lifespan an adult
                            // stays at 1 up to 42 years.
                            if (AgeBiologicalYearsFloatLSRatio <= 0.35f)
                            {
                                FemaleFertility = 1f;
                            }
                        }
                    }
                    else
                    {
                        if (pawn.ageTracker.Adult)
                        {
                            if (AgeBiologicalYearsFloatLSRatio <= 0.35f)
                            {
                                FemaleFertility = 1f;
                            }
                        }
                    }

                    // Non-adults and anyone past the cutoff keep the curve value.
                    return FemaleFertility;
                }
            }
        }
    }
}
