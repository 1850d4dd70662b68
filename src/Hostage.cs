/*
 * HP drains from 100 to 0 over time seconds unless the hostage is free or NotCountDown is set, and
 * ReciveDamge subtracts hits. Update scales the bar and runs Die only once at zero. ChangeFree
 * stops the drain, hides the bar and reports the bonus once.
 */
using DG.Tweening;
using UnityEngine;

public class Hostage : MonoBehaviour
{
	public SpriteRenderer head;
	public GameObject sliderLive;
	public GameObject ghost;

	public Sprite sprHeadDie;

	const float maxHP = 100;
	private float hp = maxHP;

	bool dieOne = false;
	public bool free = false;

	public bool NotCountDown = false;

	public float time = 70;


	public Bonus bonus;

	private void Start()
	{
	}

	private void Update()
	{
		if (hp <= 0)
		{
			if (!dieOne)
			{
				Die();
				dieOne = true;
			}
			hp = 0;
		}

		sliderLive.transform.localScale = new Vector3(hp / maxHP, 1, 1);

		if (free)
		{
			return;
		}

		if (NotCountDown)
		{
			return;
		}
		// The drain rate is maxHP / time per second, so time 70 empties full HP in 70 seconds.
		hp -= Time.deltaTime * (maxHP / time);
	}

	private void HideHP()
	{
		sliderLive.transform.parent.gameObject.SetActive(false);
	}

	private void Die()
	{
		SoundManager.Instance.Play("NguoiChet");
		ghost.SetActive(true);
		ghost.transform.DOJump(new Vector3(0, 8, 0), 5, 1, 6);
		head.sprite = sprHeadDie;
		HideHP();
		GamePlayManager.Instance.HostageDie();
	}

	public void ReciveDamge(int damge)
	{
		if (free)
		{
			return;
		}
		hp -= damge;
	}

	public void ChangeFree()
	{
		if (free)
		{
			return;
		}
		free = true;
		HideHP();

		GamePlayManager.Instance.Complete(bonus);
	}
}
