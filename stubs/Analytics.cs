// Stand-in for Unity Analytics (UnityEngine.Analytics): nothing is sent; the event is logged.
namespace UnityEngine.Analytics
{
    public class AnalyticsEventTracker : MonoBehaviour
    {
        public void TriggerEvent()
        {
            Debug.Log("Analytics event " + gameObject.name);
        }
    }
}
