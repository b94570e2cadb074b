/*
 * Keeps one objective panel across scene loads; other scripts show it with ShowObjective and hide
 * it with OnOk by toggling gm.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectivePanel : MonoBehaviour
{

    public Text heading, objective;

    public GameObject gm;

    public static ObjectivePanel instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = GameObject.FindObjectOfType<ObjectivePanel>();
            DontDestroyOnLoad(instance);
        }
    }
    public void ShowObjective()
    {
        gm.SetActive(true);
    }

    public void OnOk()
    {
        gm.SetActive(false);
    }
}
