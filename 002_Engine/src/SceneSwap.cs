/*
 * Loads a stadium scene when its button handler is called: either the named Scene or, with
 * RandomLevel set, one of three stadiums picked at random.
 */
using UnityEngine;

public class SceneSwap : MonoBehaviour {
    public string Scene; 
    
    public bool RandomLevel = false;

    public void OnPressSceneButton() {

        if (!RandomLevel)
        {
            Application.LoadLevel(Scene);
        }
        else
        {
            // The integer Range excludes its maximum, so randNum is 0, 1 or 2, and each stadium is
            // equally likely.
            int randNum = Random.Range(0, 3);

            if (randNum == 0)
            {
                Application.LoadLevel("Stadium Temple");
            } else if (randNum == 1)
            {
                Application.LoadLevel("Stadium Jungle");
            } else if (randNum == 2)
            {
                Application.LoadLevel("Stadium Of Champions");
            }
        }
        
    }
}
