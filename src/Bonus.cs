/*
 * Serializable pair of a reward kind and an amount, passed to GamePlayManager.Complete by items
 * and sharks that are hit.
 */
using UnityEngine;

[System.Serializable]
[SerializeField]
public class Bonus
{
    public enum Type{Hostage, Star, HopGo, HopDa,Bird0,Bird1,Bird2,Duck,Fish0,BirdFly0,BirdFly1, HeadBirdFly0, HeadBirdFly1, Arrow,Shark }
    public Type type;
    public int bonus;

    public Bonus()
    {
    }
    public Bonus(Type type,int number)
    {
        this.type = type;
        bonus = number;
    }
}
