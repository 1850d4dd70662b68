/*
 * Tracks one mission's remaining goals as counters and adds up points for each kill or rescue.
 * CompleteOne is called once per event. It decrements the matching main counter, or the matching
 * SideQuest counter once the main one is zero. It then tallies the event in a private per-type
 * list that GetBonus sums. Completion means the hostage, bird, flying bird, duck and fish counters
 * sum to zero; stars and the arrow limit are left out. The two string methods build goal text from
 * the current counts, so the text shrinks as counters fall.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[SerializeField]
public class Challenge
{
    public string nameChalenge;
    public int limitTime;
    public int numberLimitArrow;
    public int numberHostage;
    public int numberBird;
    public int numberBirdFly;
    public int numberDuck;
    public int numberStar;
    public int numberFish;
    /// <summary>
    /// Created on the first CompleteOne, with one entry per distinct Bonus.Type and a hit count. It
    /// stays null until then, which GetBonus treats as zero points.
    /// </summary>
    private List<TotalBonus> bonus;
    public SideQuest sideQuests;

    public Challenge()
    {

    }

    /// <summary>
    /// This constructor does not set numberLimitArrow, sideQuests or bonus.
    /// </summary>
    public Challenge(string _nameChalenge, int _numberHostage, int _numberBird, int _numberBirdFly, int _numberDuck, int _numberStar, int _numberFish, int _limitTime)
    {
        nameChalenge = _nameChalenge;
        numberHostage = _numberHostage;
        numberBird = _numberBird;
        numberBirdFly = _numberBirdFly;
        numberDuck = _numberDuck;
        numberStar = _numberStar;
        numberFish = _numberFish;
        limitTime = _limitTime;
    }

    /// <summary>
    /// Folds variant types into one representative type paired with the remaining count. For
    /// example, Bird2 returns Bird0 with numberBird, and HeadBirdFly1 returns BirdFly0 with
    /// numberBirdFly. Any unmatched type, Shark included, falls back to Fish0 with numberFish.
    /// </summary>
    public Bonus GetNumber(Bonus.Type type)
    {
        if (type == Bonus.Type.Bird0 || type == Bonus.Type.Bird1 || type == Bonus.Type.Bird2)
        {
            return new Bonus(Bonus.Type.Bird0, numberBird);
        }
        if (type == Bonus.Type.BirdFly0 || type == Bonus.Type.BirdFly1 || type == Bonus.Type.HeadBirdFly0 || type == Bonus.Type.HeadBirdFly1)
        {
            return new Bonus(Bonus.Type.BirdFly0, numberBirdFly);
        }


        if (type == Bonus.Type.Hostage)
        {
            return new Bonus(Bonus.Type.Hostage, numberHostage);
        }

        if (type == Bonus.Type.Duck)
        {
            return new Bonus(Bonus.Type.Duck, numberDuck);
        }

        if (type == Bonus.Type.Star)
        {
            return new Bonus(Bonus.Type.Star, numberStar);
        }

        return new Bonus(Bonus.Type.Fish0, numberFish);

    }

    /// <summary>
    /// Returns whether the main counters sum to zero after this event is applied.
    /// </summary>
    public bool CompleteOne(Bonus _bonus)
    {
        var type = _bonus.type;
        Debug.Log(type.ToString());
        if (type == Bonus.Type.Hostage)
        {
            if (numberHostage > 0) numberHostage--;
        }
        else if (type == Bonus.Type.Bird0 || type == Bonus.Type.Bird1 || type == Bonus.Type.Bird2)
        {
            // The main goal comes first, and side quest counters drop only once the main counter
            // is zero. For example, numberBird 0 with sideQuests.numberBird 2 leaves 1.
            if (numberBird > 0) numberBird--;
            else if (sideQuests.numberBird > 0)
            {
                sideQuests.numberBird--;
            }
        }
        else if (type == Bonus.Type.BirdFly0 || type == Bonus.Type.BirdFly1)
        {
            if (numberBirdFly > 0)
            {
                numberBirdFly--;
            }
            else if (sideQuests.numberBirdFly > 0)
            {
                sideQuests.numberBirdFly -= 1;
            }
        }
        else if (type == Bonus.Type.Duck)
        {
            if (numberDuck > 0) numberDuck--;
            else if (sideQuests.numberDuck > 0) sideQuests.numberDuck --;
        }
        else if (type == Bonus.Type.Star)
        {
            // Stars count upward instead of down and are not part of the completion sum.
            numberStar++;
        }
        else if (type == Bonus.Type.Fish0)
        {
            if (numberFish > 0) numberFish--;
            else if(sideQuests.numberFish>0)
            {
                sideQuests.numberFish--;
            }
        }
        else if (type == Bonus.Type.HeadBirdFly0 || type == Bonus.Type.HeadBirdFly1)
        {
            // A headshot lowers the headshot side quest and also counts as an ordinary flying bird
            // kill below.
            if (sideQuests.headShotBirdFly > 0) sideQuests.headShotBirdFly--;
            if (numberBirdFly > 0)
            {
                numberBirdFly--;
            }
            else if (sideQuests.numberBirdFly > 0)
            {
                sideQuests.numberBirdFly -= 1;
            }
        }
        else if (type == Bonus.Type.Shark)
        {
            // Sharks have no main counter; only the side quest tracks them.
            if (sideQuests.numberShark > 0)
            {
                sideQuests.numberShark -=1;
            }
        }

        if (bonus == null)
        {
            bonus = new List<TotalBonus>();
        }

        // Matches on the exact type, so Bird0 and Bird1 get separate entries even though they
        // share one counter. Every event is tallied here, even when no counter changed.
        int index = bonus.FindIndex(total => total.bonus.type == type);
        if (index >= 0)
        {
            bonus[index].amount++;
        }
        else
        {
            bonus.Add(new TotalBonus(_bonus, 1));
        }

        // Counters are only decremented while positive, so a zero sum means each one is cleared.
        if (numberHostage + numberBird + numberBirdFly + numberDuck + numberFish == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public int GetBonus()
    {
        int total = 0;

        if (bonus != null)
        {
            foreach (var item in bonus)
            {
                // Adds each type's Bonus value times its hits, so two hits of a 10-point type add
                // 20.
                total += item.bonus.bonus * item.amount;
            }
        }

        return total;
    }

    /// <summary>
    /// Adds a singular or plural line for each goal only when its count is at least one. Every line
    /// but the arrow limit starts with a newline, so with no arrow limit the text starts with a
    /// newline.
    /// </summary>
    public string GetStringChalenge()
    {
        string notification = string.Empty;
        if (numberLimitArrow == 1)
        {
            notification += "Limit " + numberLimitArrow + " arrow";
        }
        if (numberLimitArrow > 1)
        {
            notification += "Limit " + numberLimitArrow + " arrows";
        }
        if (numberHostage == 1)
        {
            notification += "\nRescue " + numberHostage + " hostage";
        }
        if (numberHostage > 1)
        {
            notification += "\nRescue " + numberHostage + " hostages";
        }
        if (numberBird == 1)
        {
            notification += "\nMake " + numberBird + " bird fly";
        }
        if (numberBird > 1)
        {
            notification += "\nMake " + numberBird + " birds fly";
        }
        if (numberBirdFly == 1)
        {
            notification += "\nKill " + numberBirdFly + " bird";
        }
        if (numberBirdFly > 1)
        {
            notification += "\nKill " + numberBirdFly + " birds";
        }
        if (numberDuck == 1)
        {
            notification += "\nKill " + numberDuck + " duck";
        }
        if (numberDuck > 1)
        {
            notification += "\nKill " + numberDuck + " ducks";
        }
        if (numberFish == 1)
        {
            notification += "\nKill " + numberFish + " fish";
        }
        if (numberFish > 1)
        {
            notification += "\nKill " + numberFish + " fishs";
        }

        return notification;
    }

    /// <summary>
    /// Lists only side quest counters above zero, each on a new line and in a fixed order ending
    /// with sharks. The wording does not change with the count.
    /// </summary>
    public string GetStringSideQuests()
    {
        string notification = string.Empty;
        if (sideQuests.numberBird > 0)
        {
            notification += "\nMake " + sideQuests.numberBird + " birds fly";
        }
        if (sideQuests.numberBirdFly > 0)
        {
            notification += "\nKill " + sideQuests.numberBirdFly + " bird";
        }

        if (sideQuests.numberDuck > 0)
        {
            notification += "\nKill " + sideQuests.numberDuck + " duck";
        }
        if (sideQuests.numberFish > 0)
        {
            notification += "\nKill " + sideQuests.numberFish + " fish";
        }

        if (sideQuests.headShotBirdFly > 0)
        {
            notification += "\nKill " + sideQuests.headShotBirdFly + " bird by headshot";
        }

        if (sideQuests.numberShark > 0)
        {
            notification += "\nKill " + sideQuests.numberShark + " Shark";
        }

        return notification;
    }

    
    /// <summary>
    /// Same sum as at the end of CompleteOne but records no event; stars, the arrow limit and side
    /// quests are not included.
    /// </summary>
    public bool CheckComplete()
    {
        if (numberHostage + numberBird + numberBirdFly + numberDuck + numberFish == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
