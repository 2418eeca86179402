/*
 * Passes itself as the NGUIClick payload so click handlers can read index.
 */
using UnityEngine;

public class LavaButton : MonoBehaviour {

    public int index = 0;

    void Awake()
    {
        GetComponent<NGUIClick>().obj = this;
    }
}
