/*
 * Only caches the shared GameManager instance on Awake.
 */
using UnityEngine;

public class AutoSoulManager : MonoBehaviour
{
    GameManager gm;
    void Awake()
    {
        gm = GameManager.instance;
    }
}
