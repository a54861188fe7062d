/*
 * One leaderboard entry: a rank position, a value and a user, which starts as an empty User.
 */
using System;

[Serializable]
public class Score
{
    public int      position;
    public float    value;
    public User     user = new User();

    public Score(int position, float value)
    {
        this.position = position;
        this.value = value;
    }
}
