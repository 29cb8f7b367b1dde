/*
 * After a one-second delay from its first frame, grows a sliced sprite every frame. Height rises
 * by 1.2 and width by 0.5 until the width passes 1.6, after which the width is pinned at 1.6 and
 * the parent's shadows are removed. At full height the box collider is switched on once.
 */
using UnityEngine;

public class BossEffect : MonoBehaviour
{
    public bool wait = true;
    SpriteRenderer sprite;
    public bool isOk;
    float timer;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if(wait)
        {
            wait = false;
            timer = Time.time + 1;
        }
        if(Time.time < timer)
        {
            return;
        }
        // The test reads the height before this frame's growth, so the final height can pass 26 by
        // up to 1.2.
        if (sprite.size.y <= 26)
        {
            sprite.size = new Vector2(sprite.size.x, sprite.size.y + 1.2f);
            if (sprite.size.x <= 1.6f)
            {
                sprite.size = new Vector2(sprite.size.x + 0.5f, sprite.size.y);
            }
            else
            {
                try
                {
                    // This runs on every growing frame once the width passes 1.6. The empty catch
                    // swallows any error from a missing parent script.
                    GetComponentInParent<EffectsBossScript>().DestroyShadows();
                }
                catch
                {

                }
                sprite.size = new Vector2(1.6f, sprite.size.y);
            }
        }
        else
        {
            if (!isOk)
            {
                isOk = true;
                GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }
}
