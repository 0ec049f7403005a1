/*
 * When its animator state is entered, this sets the player's sword to a fixed local position and a
 * z rotation of -108.
 */
using UnityEngine;

public class Stand : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Player.instace.obj_sword.transform.localPosition = new Vector3(-3.44f, -2.49f, 0);
        Player.instace.obj_sword.transform.eulerAngles = new Vector3(0, 0, -108);
    }
}
