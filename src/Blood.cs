/*
 * Gives a freshly spawned blood splat a random sprite, rotation and scale, then fades it out step
 * by step and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class Blood : MonoBehaviour
{
    SpriteRenderer rend;
    [SerializeField] float speed = 0.5f;
    public Sprite[] blood;
    [SerializeField] float minX = 0.5f;
    [SerializeField] float maxX = 1.5f;
    [SerializeField] float minY = 0.5f;
    [SerializeField] float maxY = 1.5f;
    [SerializeField] Color32 toColor;
    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
        // The int overload of Random.Range excludes its upper bound, so every index is valid, but
        // the array needs at least one sprite.
        int index = UnityEngine.Random.Range(0, blood.Length);
        rend.sprite = blood[index];
        transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));
        transform.localScale = new Vector2(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
        StartCoroutine(Dissolve());
    }

    private IEnumerator Dissolve()
    {
        // Alpha drops by one per step, from 255 down to 1, waiting speed seconds each time; at the
        // default 0.5 that is about 127 seconds before the final Destroy.
        for (int i = 0; i < 255; i++)
        {
            int alphaInt = 255 - i;
            if (alphaInt < 0)
            {
                Destroy(gameObject);
            }
            // The RGB comes from toColor, and its own alpha is replaced by the fading value.
            rend.color = new Color32(toColor.r, toColor.g, toColor.b, Convert.ToByte(alphaInt));
            yield return new WaitForSeconds(speed);
        }
        Destroy(gameObject);
    }
}
