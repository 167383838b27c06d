/*
 * Opens the feedback form page with the system's URL handler.
 */
using UnityEngine;

public class Feedback : MonoBehaviour
{
    public void FeedbackURL() {
        Application.OpenURL("https://forms.example/feedback");
    }
}
