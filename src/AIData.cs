/*
 * Holds four per-class AI data entries and a version number.
 */
using System;

public class AIData
{
    public AIDataIndividual[] ClassData = new AIDataIndividual[4];
    public int Version;
}
