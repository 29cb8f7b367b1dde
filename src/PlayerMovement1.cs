using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;
using UnityEngine;

/// <summary>
/// Holds no behaviour; Start and Update are empty, so attaching it changes nothing.
/// </summary>
public class PlayerMovement1 : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
