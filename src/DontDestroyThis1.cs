/*
 * Runs the same fade logic as DontDestroyThis but with its own Instance, so a second persistent
 * audio object can fade in or out on its own: go pulls volume toward 0, otherwise volume climbs to
 * the saved-volume ceiling.
 */
using UnityEngine;
[RequireComponent(typeof(Animator))]
public class DontDestroyThis1 : MonoBehaviour
{
    public static DontDestroyThis1 Instance;
    public bool go;
    private float max;
    private float current;
    private AudioSource source;
    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(Instance);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        if (go)
        {
            if(current < 0)
            {
                current = 0;
                source.volume = current;
            }
            else if (current > 0)
            {
                current -= Time.deltaTime;
                source.volume = current;
            }
        }
        else
        {
            if (current > max)
            {
                current = max;
                source.volume = current;
            }
            else if (current < max)
            {
                current += Time.deltaTime;
                source.volume = current;
            }
        }
    }
    
    private void FixedUpdate()
    {
        // The ceiling is re-read every physics step, so changes to the saved volume setting take
        // effect during play; (volume + 80) / 100 maps -80 to 0 and 0 to 0.8.
        max = (PlayerPrefs.GetFloat("volume") + 80)/100;
    }
    public void ChangeState(bool state)
    {
        go = state;
        max = (PlayerPrefs.GetFloat("volume") + 80) / 100;
    }
    private void Start()
    {
        source = GetComponent<AudioSource>();
        source.volume = 0;
        // The object starts silent and, with go false, fades in from 0 up to the ceiling.
        ChangeState(false);
    }
}
