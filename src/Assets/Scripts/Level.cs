/*
 * A plain record of one race level: the track it uses, its title, difficulty, number of opponent
 * cars, reward and lap count.
 */
using UnityEngine;

public class Level
{
    public int trackNumber;
    public string title;
    public int difficulty;
    public int reward;
    public int opponentCars;
    public int totalLaps;

    /// <summary>
    /// The argument order differs from the field order, with opponents passed before reward.
    /// </summary>
    public Level(int trackNumber, string title, int difficulty, int opponents,int reward,int totalLaps)
    {
        this.trackNumber = trackNumber;
        this.title = title;
        this.difficulty = difficulty;
        this.opponentCars = opponents;
        this.reward = reward;
        this.totalLaps = totalLaps;
    }
}
