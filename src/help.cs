/*
 * Deactivates this object and its children five seconds after it starts.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class help : MonoBehaviour
{
    /// <summary>
    /// Returning IEnumerator makes Unity run Start as a coroutine.
    /// </summary>
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(5);
        gameObject.SetActiveRecursively(false);
    }

    public void Update()
    {
    }
}
