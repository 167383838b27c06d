/*
 * Keeps one manager alive across scenes and caps the frame rate at 60. When a UIManager exists, it
 * initializes that and the options. It also records the highest level completed.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    #region Public Fields

    public static GameManager instance;

    #endregion

    #region Private Fields

    private UIManager ui_manager;
    [SerializeField] private Options options;

    #endregion

    #region MonoBehaviour Callbacks

    private void Awake()
    {
        // A second copy, for example from a scene reload, destroys itself before it can replace
        // instance.
        if (instance != null) {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        Application.targetFrameRate = 60;
        Initialize();
    }

    #endregion

    #region Private Methods

    void Initialize()
    {
        
        if (UIManager.instance != null) {
            ui_manager = UIManager.instance;
            ui_manager.Initialize();
            options.Initialize();
        }
    }

    #endregion

    #region Public Methods

    public void CompleteLevel(int levelCompleted) {
        
        // Only raises the count, so replaying an earlier level keeps progress; the PlayerData
        // setter saves to disk.
        if(PlayerData.instance.levelsCompleted < levelCompleted)
            PlayerData.instance.levelsCompleted = levelCompleted;
    }

    #endregion
}
