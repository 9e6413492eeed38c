/*
 * Signs in with serialized credentials, then waits for the login to succeed. Once it has, it
 * fetches the tour list and requests the start of the configured tour ID. A
 * ReadyToChangeSceneEvent loads the main scene asynchronously, and Initialize must run first so
 * that listener is in place.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SingleTourStartSceneController : AppSceneController
{
    [SerializeField]
    string username;
    [SerializeField]
    string password;
    [SerializeField]
    int tourID;

    bool tourStarting;

    public override void Initialize()
    {
        AddEvents();
    }

    void AddEvents()
    {
        EventManager.Instance.AddListener<ReadyToChangeSceneEvent>(OnReadyToChangeScene);
    }

    void OnReadyToChangeScene(ReadyToChangeSceneEvent e)
    {
        ChangeScene();
    }

    void ChangeScene()
    {
        SceneManager.LoadSceneAsync("main");
    }

    public override void Run()
    {
        SignInMasterUser();
    }

    void SignInMasterUser()
    {
        ServerManager.Instance.LoginUserRequestForSingleTour(username, password);
    }

    void Update()
    {
        // This is polled every frame until the login is seen. The tourStarting flag keeps the tour
        // coroutine from starting more than once.
        if (ServerManager.Instance.IsLoggedIn && !tourStarting) {
            tourStarting = true;
            StartCoroutine(RunSelectedTour());
        }
    }

    IEnumerator RunSelectedTour()
    {
        // The tour list request must complete before the start request for tourID is made.
        yield return StartCoroutine(ServerManager.Instance.GetTourListRequest());
        ServerManager.Instance.GetTourStartRequest(tourID);
    }
}
