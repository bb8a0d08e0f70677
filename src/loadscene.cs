/*
 * Waits `time` seconds after Start, then loads the scene named sceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class loadscene : MonoBehaviour
{
    public string sceneName;
    public float time;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(delayload());
    }
    IEnumerator delayload()
    {
        // Uses scaled time, so a lowered Time.timeScale lengthens the wait.
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(sceneName);
    }

}
