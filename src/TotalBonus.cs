/*
 * Pairs a Bonus with how many times Challenge recorded its type.
 */
using System;

[Serializable]
public class TotalBonus
{
    public Bonus bonus;
    public int amount;

    public TotalBonus(Bonus _bonus, int _amount = 1)
    {
        bonus = _bonus;
        amount = _amount;
    }
}
