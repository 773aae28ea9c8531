/*
 * Drives a nitro boost: a meter that refills slowly, drains while boosting, and pushes the car's
 * Rigidbody forward. A boost starts from startNos or the N key, and both require more than 0.05 in
 * the meter and no boost already running. Update then either drains the meter and ends the boost
 * at zero, or refills it up to 1, and copies the value into the sprite fill. While the boost flag
 * is set, nosFunc re-launches itself every 0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarExtras : MonoBehaviour {

    public GameObject nos;
    public Image nosSprite;
    private bool isNosStarted;
    /// <summary>
    /// The meter runs from 0 to 1. It drains at 0.05 per second, so a full meter lasts about 20
    /// seconds, and refills at 0.01 per second, so an empty one takes about 100 seconds to fill.
    /// </summary>
    private float nosAmount = 0;
	void Start () {
	
	}
    public void startNos()
    {
        if (isNosStarted == false)
        {
            if (nosAmount > 0.05f)
            {
                nos.SetActive(true);
                isNosStarted = true;
                StartCoroutine(nosFunc());
            }

        }
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.N))
        {
            if (isNosStarted == false)
            {
                if (nosAmount > 0.05f)
                {
                    nos.SetActive(true);
                    isNosStarted = true;
                    StartCoroutine(nosFunc());
                }

            }
        }
        
        
        if (isNosStarted == true)
        {
            
            // The zero check runs before the subtraction, so the meter can sit slightly below zero
            // for one frame before it is reset.
            if (nosAmount <= 0)
            {
                nosAmount = 0;
                isNosStarted = false;
                nos.SetActive(false);
            }
            nosAmount -= 0.05f * Time.deltaTime;

        }
        else
        {
            nosAmount += Time.deltaTime * 0.01f;
            if (nosAmount > 1)
            {
                nosAmount = 1;
            }
        }
        nosSprite.fillAmount = nosAmount;
    }

    private IEnumerator nosFunc()
    {
        Debug.Log("Isnosstarted" + isNosStarted);
        if (isNosStarted == true)
        {
            yield return new WaitForSeconds(0.1f);
            // Acceleration mode ignores the car's mass. Each tick adds a forward push of 40, about
            // ten times a second.
            this.GetComponent<Rigidbody>().AddForce(this.gameObject.transform.forward * 40, ForceMode.Acceleration);
            StartCoroutine("nosFunc");
        }
    }
}
