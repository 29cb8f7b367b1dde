// Stand-in for the Explodable plug-in (sprite explosion): explode() hides the sprite and leaves four falling fragments.
using UnityEngine;

public class Explodable : MonoBehaviour
{
    public void explode(LayerMask layer, string sortLayer, int order)
    {
        var sprite = GetComponent<SpriteRenderer>();
        if (sprite != null) sprite.enabled = false;
        int index = 0;
        for (int mask = layer; mask > 1; mask >>= 1) index++;
        Vector3 p = transform.position, s = transform.lossyScale;
        for (int i = 0; i < 4; i++)
        {
            // One fragment per quarter of the sprite, each half its size.
            var piece = new GameObject(name + " fragment " + i) { layer = index };
            piece.transform.position = new Vector3(p.x + (i % 2 - 0.5f) * s.x / 2, p.y + (i / 2 - 0.5f) * s.y / 2, p.z);
            piece.transform.localScale = s * 0.5f;
            var r = piece.AddComponent<SpriteRenderer>();
            if (sprite != null) { r.sprite = sprite.sprite; r.color = sprite.color; }
            r.sortingLayerName = sortLayer;
            r.sortingOrder = order;
            piece.AddComponent<Rigidbody2D>();
            piece.AddComponent<BoxCollider2D>();
        }
    }
}
