/*
 * A component holding a single public integer field and no logic.
 */
using UnityEngine;

public class TempleManager : MonoBehaviour
{
    public int cs;
}
