/*
 * Stores the first instance in the static fixer so other scripts can reach its canvas; any later
 * copy destroys its own object.
 */
using UnityEngine;

public class CanvasFixe : MonoBehaviour {

    public Canvas canvas;
    public static CanvasFixe fixer;

    void Awake()
    {
        if (fixer == null)
        {
            fixer = this;
        }
        else if (fixer != this)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
