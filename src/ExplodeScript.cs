using UnityEngine;

public class ExplodeScript : MonoBehaviour
{
    public bool start;
    Explodable _explodable;
    [SerializeField] LayerMask layer;
    [SerializeField] string sortLayer;
    [SerializeField] int order;
    // Start is called before the first frame update
    void Start()
    {
        _explodable = GetComponent<Explodable>();
    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            start = false;
            // One explosion per true setting of start; the flag is cleared first so it fires once.
            _explodable.explode(layer, sortLayer, order);
        }
    }
}
