/*
 * An empty MonoBehaviour: Start and Update are declared but run no code.
 */
using UnityEngine;

public class FollowerManager : MonoBehaviour {

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
}
