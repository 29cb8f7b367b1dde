/*
 * Fades in text by raising the material's _FaceDilate from -1 by 0.01 per frame while start is
 * set, and stops once it reaches 0.3.
 */
using UnityEngine;
using TMPro;

public class IntroScript : MonoBehaviour
{
    [SerializeField] private Material mat;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private bool start;

    private float value;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        mat.SetFloat("_FaceDilate", -1);

        value = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            // Past -0.8, about 20 frames in, the text's Animator gets Go, and the fade keeps
            // rising until 0.3 ends it.
            if (value >= -0.8f)
            {
                text.GetComponent<Animator>().SetBool("Go", true);

                if (value >= 0.3f)
                {
                    start = false;
                }
                else
                {
                    value += 0.01f;
                    mat.SetFloat("_FaceDilate", value);
                }
            }
            else
            {
                value += 0.01f;
                mat.SetFloat("_FaceDilate", value);
            }
        }
    }
}
