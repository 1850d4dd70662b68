/// <summary>
/// Maps a bow type index to a preset range and shot speed. GetBow checks indices 0 through 6 in
/// turn. The min and max constants are not applied by the constructor or by GetBow.
/// </summary>
public class Bow
{
    public int range;
    public float shotSpeed;
    public const float maxRange = 700;
    public const float minRange = 400;
    public const float maxShotSpeed = 0.6f;
    public const float minShotSpeed = 0.3f;

    public Bow(int _range, float _shotSpeed)
    {
        range = _range;
        shotSpeed = _shotSpeed;
    }

    public static Bow GetBow(int typeBow)
    {
        if (typeBow == 0)
        {
            return new Bow(450, maxShotSpeed);
        }
        if (typeBow == 1)
        {
            return new Bow(450, 0.5f);
        }
        if (typeBow == 2)
        {
            return new Bow(500, 0.5f);
        }
        if (typeBow == 3)
        {
            return new Bow(650, 0.5f);
        }
        if (typeBow == 4)
        {
            return new Bow(700, maxShotSpeed);
        }
        if (typeBow == 5)
        {
            return new Bow(650, minShotSpeed);
        }
        if (typeBow == 6)
        {
            return new Bow(750, 0.5f);
        }
        // Any typeBow outside 0 to 6, negatives included, gets range 700 at minShotSpeed.
        return new Bow(700, minShotSpeed);
    }
}
