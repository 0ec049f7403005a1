/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Keiwando.BigInteger;

public class HuntManager : MonoBehaviour {
}
