/*
 * Component with an empty Start and an empty Update; it holds no state.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class PauseMenuInterface : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }
}
