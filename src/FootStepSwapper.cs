/*
 * Start and Update hold no code, so this component does nothing at runtime.
 */
using UnityEngine;

public class FootStepSwapper : MonoBehaviour
{
    void Start()
    {
       
    }

   
    void Update()
    {
        
    }
}
