/*
 * Subtracts each hit from a health value and shows it on a bar filled as health over 100, emptied
 * once health drops below 1; a hit also opens a two-second window during which Update fades a
 * blood overlay in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerDamage : MonoBehaviour {

    public GamePlayController  GC;
    public float PlayerHealth = 100;
    public Image HealthBar;
    public Image bloodEffect;
    private bool getAttack;

	// Use this for initialization
	void Start () {

        GC = FindObjectOfType<GamePlayController>();

        HealthBar.fillAmount = PlayerHealth / 100;

	}

    public void Damage(float dmg)
    {
        PlayerHealth -= dmg;

        // Hits inside an open window don't restart it, so the overlay fades out two seconds after
        // the first hit.
        if (!getAttack)
        {
            getAttack = true;
            StartCoroutine(_delay());
        }

        HealthBar.fillAmount = PlayerHealth / 100;
        if (PlayerHealth < 1)
        {
            HealthBar.fillAmount = 0;
        }
    }

    IEnumerator _delay()
    {
        yield return new WaitForSeconds(2);
        getAttack = false;
    }

    // Update is called once per frame
    void Update () {
		if(getAttack)
        {
            bloodEffect.CrossFadeAlpha(1f, 0.2f, true);
        }
        else
        {
            bloodEffect.CrossFadeAlpha(0f, 0.2f, true);
        }
	}
}
