/*
 * Shows and hides a modal message panel. ShowMsg closes the pause menu, stops it from reopening,
 * freezes time and scales the panel up. DeaactiveMSG shrinks the panel over one real-time second,
 * then hides both objects and lets the menu open again.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MSGBox : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI textMain;
    [SerializeField] TextMeshProUGUI textDes;
    [SerializeField] GameObject parent;
    [SerializeField] GameObject parentOFParent;

    public static MSGBox Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    public void SetNewValues(string main, string des)
    {
        textMain.text = main;
        textDes.text = des;
    }

    public void DeaactiveMSG()
    {
        StartCoroutine(DeactivateAnim());
    }

    IEnumerator DeactivateAnim()
    {
        // The tween and the wait both ignore time scale because ShowMsg set it to 0. Time resumes
        // only while TreeManager reports no open tree.
        parent.transform.LeanScale(Vector2.zero, 1).setEaseInBack().setIgnoreTimeScale(true);
        yield return new WaitForSecondsRealtime(1f);
        if (!TreeManager.Instance.isOpened)
        {
            Time.timeScale = 1;
        }
        parent.SetActive(false);
        parentOFParent.SetActive(false);
        MenuController.Instance.canToMenu = true;
    }

    public void ShowMsg()
    {
        MenuController.Instance.CloseMenu();
        MenuController.Instance.canToMenu = false;
        Time.timeScale = 0;
        parentOFParent.SetActive(true);
        parent.SetActive(true);
        parent.transform.LeanScale(Vector2.one, 1).setIgnoreTimeScale(true).setEaseInSine();
    }

}
