/*
 * Moves a guide fairy along checkpoints that come in pairs and saves its progress. NextCheck
 * starts each leg. When the fairy arrives at an even index, Update moves straight on to the
 * following odd index and writes the next text; arriving at an odd index stops it and saves.
 * CanNextCheck blocks the first leg until the guide is unlocked, and Start restores the
 * checkpoint, text index and position from the save data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FairyController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the most recently awakened fairy is the one
    /// reachable here.
    /// </summary>
    public static FairyController Instance;
    [SerializeField] List<Transform> checks;
    [SerializeField] List<TextWriter> texts;

    [SerializeField] int currentCheck;
    [SerializeField] int currentText;
    [SerializeField] float speed;

    [SerializeField] bool move;
    [SerializeField] bool canNextCheck;

    [SerializeField] Transform fairySpawn;

    [SerializeField] bool FirstNo;
    [SerializeField] bool FirstCompleted;



    Animator anim;
    float startScale;
    bool move2;
    public bool playSound;
    bool controlled;
    
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        startScale = transform.localScale.x;
        anim = GetComponent<Animator>();
        canNextCheck = true;
        currentCheck = SaveManager.Instance.data.currentFairyCheck;
        currentText = SaveManager.Instance.data.currentFairyText;
        try
        {
            transform.position = JsonUtility.FromJson<Vector3>(SaveManager.Instance.data.fairyPosition);
        }
        catch
        {
        }
        // -1 makes the first NextCheck land on index 0, so a fresh game starts with the first
        // pair.
        if (currentCheck == 0 && !FirstNo)
        {
            currentCheck = -1;
        }
        // In a completed VillageDeath scene the fairy counts as already unlocked, so CanNextCheck
        // never blocks it.
        if(SceneManager.GetActiveScene().name.ToString()=="VillageDeath"&&SaveManager.Instance.data.deathVillageIsCompleted)
        {
            controlled = true;
        }
    }
    private void Update()
    {
        if(playSound)
        {
            playSound = false;
            Sounds.PlaySound(Sounds.Sound.Fairy);
        }
        if (move || move2)
        {

            if (transform.position.x < checks[currentCheck].position.x)
            {
                transform.localScale = new Vector3(startScale, transform.localScale.y, transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(-startScale, transform.localScale.y, transform.localScale.z);
            }
            anim.SetBool("Fly", true);
            anim.SetBool("Idle", false);
            transform.position = Vector2.MoveTowards(transform.position, checks[currentCheck].position, speed * Time.deltaTime);
            if (Vector2.Distance(transform.position, checks[currentCheck].position) <= 0.5f)
            {
                anim.SetBool("Fly", false);
                anim.SetBool("Idle", true);
                move = false;
                move2 = false;
                Sounds.StopSoundWithEffect(Sounds.Sound.Fairy);
                
                // Example: a trip to index 0 continues to 1 and writes texts[0]; arriving at 1
                // stops and saves index 1 with text 1.
                if (currentCheck % 2 == 0)
                {
                    currentCheck++;
                    move = true;
                    move2 = true;
                    texts[currentText].GetComponent<TextWriter>().Write();
                    currentText++;
                    canNextCheck = true;
                }
                else
                {

                    SaveManager.Instance.data.currentFairyCheck = currentCheck;
                    SaveManager.Instance.data.currentFairyText = currentText;
                    SaveManager.Instance.data.fairyPosition = JsonUtility.ToJson(transform.position);
                }
            }





        }
        else
        {
            anim.SetBool("Fly", false);
            anim.SetBool("Idle", true);
        }
    }


    public bool CanNextCheck()
    {
        // Refuses while FirstNo is set, FirstCompleted is not, and the fairy has not yet been
        // unlocked; once it succeeds, later calls are never blocked.
        if(FirstNo && !FirstCompleted && !controlled)
        {
            return false;
        }
        controlled = true;
        NextCheck();
        return true;
    }

    /// <summary>
    /// If a trip is still running, retries every second until the previous pair is finished. The
    /// save gets the index after the new one, the next text and the position of the following
    /// checkpoint, so a reload resumes with this pair already done.
    /// </summary>
    public void NextCheck()
    {
        if (canNextCheck)
        {
            canNextCheck = false;
            currentCheck++;
            // Jumps to fairySpawn first when the target is 25 units or more away, the radius drawn
            // by OnDrawGizmos.
            if (Vector2.Distance(transform.position, checks[currentCheck].position) >= 25f)
            {
                transform.position = fairySpawn.position;
            }
            move = true;
            move2 = true;
            Sounds.PlaySound(Sounds.Sound.Fairy);
            Debug.Log(checks[currentCheck].position);
            Debug.Log(currentCheck.ToString()+ " ceck");
            Debug.Log(currentText.ToString() + " trest");
            SaveManager.Instance.data.currentFairyCheck = currentCheck + 1;
            SaveManager.Instance.data.currentFairyText = currentText + 1;
            SaveManager.Instance.data.writedFairyTexts.Add(texts[currentText].GetComponent<UniqueID>().ToString());
            SaveManager.Instance.data.fairyPosition = JsonUtility.ToJson(checks[currentCheck + 1].position);
        }
        else
        {
            Invoke("NextCheck", 1f);
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 25f);
    }
}
