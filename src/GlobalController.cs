using UnityEngine;
using UnityEngine.UI;

public class GlobalController : MonoBehaviour
{
    
    private static GlobalController _instance;
    private static readonly object _lock = new object();
    public static GlobalController INSTANCE
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    // Lazily finds a scene instance when accessed before Awake has set one; the
                    // lock only serializes this getter.
                    _instance = FindObjectOfType(typeof(GlobalController)) as GlobalController;
                    // With several live copies, the first one found is returned after logging.
                    if (FindObjectsOfType(typeof(GlobalController)).Length > 1)
                    {
                        Debug.LogError("[Singleton] GlobalGameData duplicated1.");
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        Debug.LogError("[Singleton] GlobalGameData duplicated2.");
                        return null;
                    }
                }
                return _instance;
            }
        }
    }

    public AudioSource bgMusic;

    void Awake()
    {
        
        // Runs on every copy's Awake, including copies destroyed just after.
        Settings.Initialize();

        // A copy arriving with a later scene is destroyed, so the first survives across loads,
        // also when INSTANCE found it before this Awake.
        if (_instance == null || _instance == this)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            DestroyImmediate(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        Refresh();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Refresh()
    {
        // Any positive MUSIC value plays; zero or below stops.
        if(Settings.MUSIC > 0)
        {
            bgMusic.Play();
        }
        else
        {
            bgMusic.Stop();
        }
    }
  
}
