/*
 * Defines a parameterless OnStateExit that writes "OVER" to the Unity console.
 */
using UnityEngine;

public class Slash : StateMachineBehaviour
{
    private void OnStateExit()
    {
        Debug.Log("OVER");
    }
}
