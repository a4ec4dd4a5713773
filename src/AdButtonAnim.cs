/*
 * Waits 1.25 seconds after the object starts, then plays the "butPulsAnim" clip on its Animation
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdButtonAnim : MonoBehaviour {
    void Start()
    {
        StartCoroutine(playAnim());
    }

    IEnumerator playAnim()
    {
        yield return new WaitForSeconds(1.25f);
        GetComponent<Animation>().Play("butPulsAnim");
    }
   
}
