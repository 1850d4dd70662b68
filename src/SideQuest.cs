/// <summary>
/// Extra goal counters that Challenge decrements after its matching main counters reach zero.
/// CheckComplete is true when all six sum to zero.
/// </summary>
[System.Serializable]
public class SideQuest
{
	public int numberBird;
	public int numberBirdFly;
	public int numberDuck;
	public int numberFish;
	public int headShotBirdFly;
	public int numberShark;

	public SideQuest()
	{
	}

	public bool CheckComplete ()
	{
		if (numberBird + numberBirdFly + numberDuck + numberFish + headShotBirdFly + numberShark == 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
