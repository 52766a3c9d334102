// Stand-in for Unity's UnityEngine.SceneManagement, as src/ calls it.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex;
}

// No scenes are written: a load clears the scene at the end of the frame and records its build index.
public static class SceneManager
{
    internal static int activeIndex;

    public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };

    public static void LoadScene(int sceneBuildIndex) => Engine.loading = (sceneBuildIndex, null);

    public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
    {
        var operation = new AsyncOperation();
        Engine.loading = (sceneBuildIndex, operation);
        return operation;
    }
}
