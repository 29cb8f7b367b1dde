/*
 * Collects the direct children that carry a ParallaxLayer and forwards every horizontal camera
 * delta from ParallaxCamera to each of them. It falls back to the main camera's ParallaxCamera,
 * and skips subscribing if none exists. Children added after Start are not moved.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ParallaxBackground : MonoBehaviour
{
    public ParallaxCamera parallaxCamera;
    List<ParallaxLayer> parallaxLayers = new List<ParallaxLayer>();

    // Start is called before the first frame update
    void Start()
    {
        if(parallaxCamera == null)
            parallaxCamera = Camera.main.GetComponent<ParallaxCamera>();

        if (parallaxCamera != null)
            parallaxCamera.onCameraTranslate += Move;

        SetLayers();
    }

    void SetLayers()
    {
        parallaxLayers.Clear();

        for(int i = 0; i < transform.childCount; i++)
        {
            ParallaxLayer layer = transform.GetChild(i).GetComponent<ParallaxLayer>();

            if(layer != null)
            {
                parallaxLayers.Add(layer);
            }
        }
    }

    void Move(float delta)
    {
        foreach(ParallaxLayer layer in parallaxLayers)
        {
            layer.Move(delta);
        }
    }
}
