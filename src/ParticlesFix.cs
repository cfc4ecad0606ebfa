/*
 * Puts this object's particle renderer on the "foreground" sorting layer, at the order set in the
 * Inspector, once at Start.
 */
using UnityEngine;

public class ParticlesFix : MonoBehaviour {

    public int sortingOrder;

    // Use this for initialization
    void Start ()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "foreground";
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
