/*
 * Holds a text and an animator reference; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class XButtonNode : MonoBehaviour
{

    [SerializeField] Text baseText = null;

	[SerializeField] Animator anime = null;

    void Start()
    {
    }

    void Update()
    {

    }
}
