/*
 * Holds a character's stats as plain public fields, defaulting to 1 for the four traits, 85 for
 * happiness and 0 for friendship. Add sums another Status into this instance and returns it.
 */
using UnityEngine;

[System.Serializable]
public class Status
{
    public int curiosity;
    public int courage;
    public int consider;
    public int confidence;
    public int happiness;
    public float friendship;
    public Status(int curiosity = 1, int courage = 1, int consider = 1, int confidence = 1, int happiness = 85, float friendship = 0)
    {
        this.curiosity = curiosity;
        this.courage = courage;
        this.consider = consider;
        this.confidence = confidence;
        this.happiness = happiness;
        this.friendship = friendship;
    }

    /// <summary>
    /// Each total is capped at 100 but has no floor, so a negative bonus can push a stat below 0,
    /// e.g. happiness 10 plus -30 gives -20.
    /// </summary>
    public Status Add(Status status)
    {
        curiosity += status.curiosity;
        courage += status.courage;
        consider += status.consider;
        confidence += status.confidence;
        happiness += status.happiness;
        friendship += status.friendship;

        if (curiosity > 100)
        {
            curiosity = 100;
        }
        if (courage > 100)
        {
            courage = 100;
        }
        if (consider > 100)
        {
            consider = 100;
        }
        if (confidence > 100)
        {
            confidence = 100;
        }
        if (happiness > 100)
        {
            happiness = 100;
        }
        if (friendship > 100)
        {
            friendship = 100;
        }

        return this;
    }
}
