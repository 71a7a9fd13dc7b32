/*
 * Popup that shows a text and can be closed with a button. Each time it opens, the exit button is
 * disabled for one second so the popup cannot be dismissed at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UiInfo : MonoBehaviour
{
    public UnityEngine.UI.Button exitBtn;
    public Text text;

    void Start()
    {

    }


    public void setText(string textInfo)
    {
        this.text.text = textInfo;
    }


    void OnEnable()
    {
        this.exitBtn.enabled = false;
        // The coroutine runs on this object, so closing the popup within the second stops it. The
        // button then stays disabled until the next enable starts a new countdown.
        StartCoroutine(exitCountdown(1f));
        Debug.Log("SHOULD REMOVE");
    }


    public void exit()
    {
        gameObject.SetActive(false);
    }


    IEnumerator exitCountdown(float time)
    {
        yield return new WaitForSeconds(time);
        this.exitBtn.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
