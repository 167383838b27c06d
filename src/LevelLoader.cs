/*
 * When the player enters, sends an analytics event, fades to the named scene, records this level
 * as completed, and tells UIManager to return to page 2.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class LevelLoader : MonoBehaviour
{

    public SceneFader sceneFader;
    public string sceneName;
    public int level;

    public AnalyticsEventTracker tc;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            tc.TriggerEvent();
            
            sceneFader.FadeToScene(sceneName);
            GameManager.instance.CompleteLevel(level);
            UIManager.returning = true;
            UIManager.returnPage = 2;
        }
    }
}
