/*
 * Dissolves an object through its material's _DissolveAmount over about one second and then
 * destroys it, holding the player in place meanwhile. If the save says the witch is completed, the
 * object is removed at start, already fully dissolved.
 */
using UnityEngine;

public class DissolveEffect : MonoBehaviour
{
    [SerializeField]
    private Material material;
    private float dissolveAmount;
    public bool isDissolving;
    public static DissolveEffect Instance;
    public bool was;
    [SerializeField]
    private bool played;
    Vector3 startPos = Vector3.zero;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        if (SaveManager.Instance.data.witchIsCompleted)
        {
            material.SetFloat("_DissolveAmount", 1);
            Destroy(gameObject);
        }
        else
        {
            material.SetFloat("_DissolveAmount", 0);
        }
    }
    void Update()
    {
        if (isDissolving)
        {
            if (played)
            {
                played = false;
                Sounds.PlaySound(Sounds.Sound.WitchDisolve);
            }
            // Vector3.zero means not yet captured, so the player's position from the first
            // dissolving frame is reused on every later frame.
            if (startPos == Vector3.zero)
            {
                startPos = PlayerMovement.Instance.transform.position;
            }
            PlayerMovement.Instance.transform.position = startPos;
            dissolveAmount = Mathf.Clamp01(dissolveAmount + Time.deltaTime);
            // Destroy takes effect after this frame, so the final value of 1 is still written
            // below.
            if(dissolveAmount == 1)
            {
                Destroy(gameObject);
            }
            material.SetFloat("_DissolveAmount", dissolveAmount);
        }
    }
    public void Dissolve()
    {
        isDissolving = true;
    }
}
