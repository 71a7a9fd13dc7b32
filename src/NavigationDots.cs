/*
 * Highlights one FillDot child at a time: Start gathers them once and fills the first, and
 * setCurrent fills only the dot at the given position.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavigationDots : MonoBehaviour {

    List<FillDot> dots = new List<FillDot>();


	// Use this for initialization
	void Start () {
        dots.AddRange(GetComponentsInChildren<FillDot>());

        setCurrent(0);
	}
	
	/// <summary>
	/// An index outside the range leaves every dot empty.
	/// </summary>
	public void setCurrent(int index){

        int i = 0;
        foreach (FillDot d in dots)
        {
            if (i == index)
                d.setFilled(true);
            else
                d.setFilled(false);

            i++;
        }
    }

}
