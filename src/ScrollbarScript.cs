/*
 * Sets the scrollbar to value 1, the far end of its 0 to 1 range.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollbarScript : MonoBehaviour {

    public Scrollbar scroll;	
	
    public void ResetScroll()
    {
        scroll.value = 1;
    }
}
