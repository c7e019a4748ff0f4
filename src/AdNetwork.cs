/*
 * Base ad network component; IsReady returns the initialized flag that subclasses set after setup.
 */
using UnityEngine;

public class AdNetwork : MonoBehaviour, IAdNetwork {
    protected bool initialized = false;
    public virtual bool IsReady() {
        return initialized;
    }
}
