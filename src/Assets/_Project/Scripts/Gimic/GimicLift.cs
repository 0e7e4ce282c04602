/*
 * Caches the attached platform and its base radius when the object starts.
 */
using UnityEngine;

public class GimicLift : MonoBehaviour {

    PolygonTable table = null;

    [SerializeField] float interval = 90;

    void Start() {
        table = GetComponent<PolygonTable>();
        defaultSize = table.BaseR;
    }

    float defaultSize = 1;
}
