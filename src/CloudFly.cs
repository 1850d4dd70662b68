/*
 * Sets up a background cloud according to its Type. normal gets a random sprite, and opacity gets
 * a random transparency. fly starts the cloud at one of two end points and uses DOTween to drift
 * it to the other end. Each finished tween starts Fly again from a randomly chosen side, with a
 * new sprite, alpha and scale, so a fly cloud keeps drifting for as long as the object exists.
 */
using UnityEngine;
using DG.Tweening;

public class CloudFly : MonoBehaviour
{
    float vty;
    Vector2 vt1;
    Vector2 vt2;
    public Type type;
    public Sprite[] sprClouds;
    // Start is called before the first frame update
    void Start()
    {
        // Both end points share this one height, so a flying cloud travels level across the
        // screen.
        vty = Random.Range(6f, 1f);
        vt1 = new Vector2(-5, vty);
        vt2 = new Vector2(6, vty);

        if(type == Type.normal)
        {
            GetComponent<SpriteRenderer>().sprite = sprClouds[Random.Range(0, sprClouds.Length)];
        }

        if(type == Type.opacity)
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Random.Range(0.3f, 0.8f));
        }
        
        if (type == Type.fly)
        {
            // The int overload excludes the maximum, so this returns 0 or 1 and each side is
            // picked half the time.
            if(Random.Range(0,2)==1)
            {
                transform.position = vt1;
                Fly(true);
            }    
            else
            {
                transform.position = vt2;
                Fly(false);
            }    
        }
    }

    void Fly(bool leftToRight)
    {
        GetComponent<SpriteRenderer>().sprite = sprClouds[Random.Range(0, sprClouds.Length)];
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Random.Range(0.3f, 1f));
        // The same factor is used for x and y, so the sprite shrinks without distorting.
        float rs = Random.Range(0.4f, 1f);
        transform.localScale = new Vector2(rs, rs);
        Vector2 vtEnd;
        
        if(leftToRight)
        {
            vtEnd = vt2;
        }    
        else
        {
            vtEnd = vt1;
        }
        // Integer Random.Range gives 10 to 19 seconds, and a linear ease keeps the speed constant
        // for each pass.
        transform.DOMove(vtEnd, Random.Range(10, 20)).SetEase(Ease.Linear).OnComplete(() => 
        {            
            if (Random.Range(0, 2) == 1)
            {
                transform.position = vt1;
                Fly(true);
            }
            else
            {
                transform.position = vt2;
                Fly(false);
            }
        }
        );
    }

    public enum Type
    {
        normal,
        fly,
        opacity
    }    
}
