/*
 * Passes application focus changes to SleepUtil, waking on focus gain and sleeping on focus loss.
 */
using UnityEngine;

public class SleepManager : MonoBehaviour
{

    void OnApplicationFocus(bool focusStatus)
    {
        if(focusStatus)
        {
            Debug.Log("Wake Up");
            SleepUtil.WakeUp();
        }
        else
        {
            Debug.Log("Sleep");
            SleepUtil.Sleep();
        }
    }

}
