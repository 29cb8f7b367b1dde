/*
 * Drives a screen ripple centred on the player. RipplEffect sets the focal point and starts Amount
 * at zero. Update then raises Amount by Friction each frame until it passes MaxAmount, and at that
 * point sets _Size to zero. OnRenderImage blits every frame through the material.
 */
using UnityEngine;

public class RipplePostProcessor : MonoBehaviour
{
    public static RipplePostProcessor Instance;
    [SerializeField] private Material RippleMaterial;
    private float Amount;
    public float MaxAmount = 50;
    [Range(0, 1)]
    public float Friction = 0.9f;
    [SerializeField] private float Size = 0.1f;
    bool isRippling = false;


    void Awake()
    {
        // Awake replaces any inspector value with 0.35. With the default Friction of 0.9, the
        // ripple ends on its first frame: _Amount 0 is sent, then Amount becomes 0.9, which is
        // greater than 0.35.
        MaxAmount = 0.35f;
        Instance = this;
    }
    public void ResetAmount()
    {
        isRippling = false;
        // ResetAmount stops the ripple without clearing _Size, so the last shader values stay in
        // place.
        Amount = MaxAmount;
    }

    public void RipplEffect()
    {

        RippleMaterial.SetFloat("_Size", Size);
        float halfheight = Screen.height / 2.0f;
        float halfwidth = Screen.width / 2.0f;
        Amount = 0.0f;
        // The screen's centre in viewport units, used when the player cannot be placed on screen.
        Vector3 focalPoint = new Vector2(halfwidth / Screen.width, halfheight / Screen.height);
        try
        {
             // Any failure here, such as no main camera or no player instance, is swallowed, and
             // the fallback focal point (0.5, 0.5) is kept.
             focalPoint = Camera.main.ScreenToViewportPoint(Camera.main.WorldToScreenPoint(PlayerMovement.Instance.transform.position));
        }
        catch
        {

        }
        
        RippleMaterial.SetVector("_FocalPoint", new Vector2(focalPoint.x, focalPoint.y));
        isRippling = true;
    }
    void Update()
    {
        if (isRippling)
        {
            RippleMaterial.SetFloat("_Amount", Amount);
            Amount += Friction;
            if (Amount > MaxAmount)
            {
                RippleMaterial.SetFloat("_Size", 0f);
                isRippling = false;
            }
        }


    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, RippleMaterial);
    }
}
